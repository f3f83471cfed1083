using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Common.Logging;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;

namespace VelvoRo.Components.WebDataAccess
{
  public class WebDataAccess : IWebDataAccess
  {
    private readonly IUriBuilder _uriBuilder;
    private readonly IFileDataAccess _fileDataAccess;
    private static ILog _log;

    public WebDataAccess(IUriBuilder uriBuilder, IFileDataAccess fileDataAccess)
    {
      _uriBuilder = uriBuilder;
      _fileDataAccess = fileDataAccess;
      _log = LogManager.GetLogger<WebDataAccess>();
    }

    public IEnumerable<OnlineSetupInfo> GetLatestOnlineSetupInfos(DownloadUrlParameter downloadUrlParameter)
    {
      var urisForVIOSetups = _uriBuilder.BuildUrisForSetupInfos(downloadUrlParameter);
      var onlineSetupInfos = new List<OnlineSetupInfo>();
      foreach (var appNameWithUri in urisForVIOSetups)
      {
        try
        {
          var onlineSetupInfo = GetLatestOnlineSetupInfo(appNameWithUri);
          onlineSetupInfos.Add(onlineSetupInfo);
        }
        catch (Exception e)
        {
          Console.WriteLine(e);
          // Rethrowing here means one failed download aborts the whole call, unlike UriBuilder,
          // which skips failures.
          throw;
        }
      }
      // Filtering happens after all downloads have finished.
      return onlineSetupInfos.Where(x => !x.OnlineSetupVersion.Contains("0.0.0.0"));
    }

    private OnlineSetupInfo GetLatestOnlineSetupInfo(AppNameWithUri appNameWithUri)
    {
      OnlineSetupInfo onlineSetupInfo;

      using (var client = new WebClient())
      {
        var downloadedLastVersion = client.DownloadString(appNameWithUri.DownloadUri);
        // Replace changes every "Last/" in the URL, not just the folder segment, and both
        // downloads must succeed.
        var patchUri = appNameWithUri.DownloadUri.OriginalString.Replace("Last/", "Patch/");
        var patchUriObject = new Uri(patchUri);
        var downloadedPatchVersion = client.DownloadString(patchUriObject);
        var isPatchVersionHigherThanLastVersion = _fileDataAccess.FirstVersionIsHigherThanSecond(downloadedPatchVersion, downloadedLastVersion);
        // This mutates the caller's AppNameWithUri, so its DownloadUri points to the patch file
        // from here on. If the versions are equal, the Last version and URL are kept.
        if (isPatchVersionHigherThanLastVersion) appNameWithUri.DownloadUri = patchUriObject;
        string response = isPatchVersionHigherThanLastVersion ? downloadedPatchVersion : downloadedLastVersion;

        onlineSetupInfo = BuildOnlineSetupInfo(appNameWithUri, response);
      }

      return onlineSetupInfo;
    }

    private OnlineSetupInfo BuildOnlineSetupInfo(AppNameWithUri applicationWithUri, string response)
    {
      // ApplicationSetupName arrives without an extension, so ".exe" is appended; the version is
      // stored exactly as downloaded, and Installed gets a fixed placeholder.
      var appNameWithExtension = applicationWithUri.ApplicationSetupName + ".exe";
      var onlineSetupInfo = new OnlineSetupInfo()
      {
        OnlineSetupVersion = response,
        ApplicationSetupName = appNameWithExtension,
        ApplicationId = applicationWithUri.ApplicationId,
        DownloadUri = applicationWithUri.DownloadUri,
        Installed = "Kein lokales Setup vorhanden",
        AppName = applicationWithUri.ApplicationName
      };
      return onlineSetupInfo;
    }
  }
}
