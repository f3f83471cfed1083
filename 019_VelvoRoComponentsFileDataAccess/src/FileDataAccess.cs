/*
 * Scans a configured download folder for setup executables and describes each as a LocalSetupInfo,
 * and compares dotted version strings. GetProductInfo re-initializes the configuration reader,
 * lists top-level .exe files, keeps those whose names mark them as setups, and builds each record
 * from the file name and its file version resource. FirstVersionIsHigherThanSecond compares
 * versions part by part as integers, with missing parts counted as zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;

namespace VelvoRo.Components.FileDataAccess_
{
  public class FileDataAccess : IFileDataAccess
  {
    private readonly IConfigurationReader _configurationReader;

    public FileDataAccess(IConfigurationReader configurationReader)
    {
      _configurationReader = configurationReader;
    }

    public IEnumerable<LocalSetupInfo> GetProductInfo()
    {
      return GetLocalSetups().ToList();
    }


    /// <summary>
    /// Reduces a path or file name to the bare name without its last extension, e.g. "C:\x\App.exe"
    /// gives "App".
    /// </summary>
    public string DeleteExtension(string appNameExe)
    {
      var fileInfo = new FileInfo(appNameExe);
      var withOutExtension = Path.GetFileNameWithoutExtension(fileInfo.Name);

      return withOutExtension;
    }


    private IEnumerable<LocalSetupInfo> GetLocalSetups()
    {
      var localSetups = new List<LocalSetupInfo>();

      // The reader is initialized on every call, before DownloadPath is read; a blank path yields
      // an empty list instead of a directory error.
      _configurationReader.Initialize();
      if ( string.IsNullOrWhiteSpace(_configurationReader.CommonSettings.DownloadPath) )
        return localSetups;

      var directoryInfo = new DirectoryInfo(_configurationReader.CommonSettings.DownloadPath);
      var executeableFiles = directoryInfo.GetFiles("*.exe", SearchOption.TopDirectoryOnly);
      var applicationFiles = executeableFiles.Where(FileIsSetupForApp);
      var applicationNames = applicationFiles.Select(CreateLocalSetupInfo).Distinct().ToList();

      localSetups.AddRange(applicationNames);

      return localSetups.Distinct();
    }


    private LocalSetupInfo CreateLocalSetupInfo(FileInfo file)
    {
      var appSetupName = Path.GetFileName(file.FullName);
      var appExeName = Path.GetFileName(file.FullName);
      // Removes the case-sensitive "Update_" prefix and then the extension, e.g. "Update_Tool.exe"
      // gives "Tool".
      var appName = DeleteUpdatePartAndExtension(appExeName);
      var version = FileVersionInfo.GetVersionInfo(file.FullName).FileVersion;

      var app = new LocalSetupInfo
      {
        SetupName = appSetupName,
        LocalSetupVersion = version,
        ApplicationName = appName
      };

      return app;
    }


    private string DeleteUpdatePartAndExtension(string appExeName)
    {
      var appWithOutExe = appExeName.Replace("Update_", "");
      appWithOutExe = DeleteExtension(appWithOutExe);
      return appWithOutExe;
    }


    private bool FileIsSetupForApp(FileInfo fileToCheck)
    {
      // The "update_", "syrato." and "setup" checks ignore case, while the ".exe" and ".download"
      // checks are case-sensitive.
      return ( fileToCheck.Name.ToLower().Contains("update_") || (fileToCheck.Name.ToLower().Contains("syrato.") && fileToCheck.Name.ToLower().Contains("setup")) )
             && fileToCheck.Name.Contains(".exe")
             && !fileToCheck.Name.Contains(".download");
    }


    public bool FirstVersionIsHigherThanSecond(string left, string right)
    {
      // A blank right side counts as lower, so this returns true even when left is also blank.
      if ( string.IsNullOrWhiteSpace(right) )
        return true;

      if ( string.IsNullOrWhiteSpace(left) )
        return false;

      var leftList = ConvertVersionStringToIntList(left).ToList();
      // Both lists are padded with zeros to at least four parts, e.g. "1.2.10" vs "1.2.9" becomes
      // [1,2,10,0] vs [1,2,9,0] and returns true at the third part.
      while ( leftList.Count < 4 )
        leftList.Add(0);

      var rightList = ConvertVersionStringToIntList(right).ToList();
      while ( rightList.Count < Math.Max(4, leftList.Count) )
        rightList.Add(0);

      for ( int i = 0; i < leftList.Count; i++ )
      {
        if ( leftList.ElementAt(i) > rightList.ElementAt(i) )
          return true;

        if ( leftList.ElementAt(i) < rightList.ElementAt(i) )
          return false;
      }

      return false; //versions are equal
    }


    private IEnumerable<int> ConvertVersionStringToIntList(string versionString)
    {
      IEnumerable<int> result;

      try
      {
        result = versionString
          .Split('.')
          .Select(versionPart => versionPart.Trim())
          .Select(int.Parse);
      }
      catch ( Exception e )
      {
        Console.WriteLine(e);
        throw;
      }

      return result;
    }
  }
}
