/*
 * Builds one version-file URL for each product known to ProductsConfigServiceClient, for a given
 * country, solution and customer id. Each URL is assembled from a country-specific beginning, an
 * application folder, the "Last/" segment, the setup name without its extension plus ".dat", and a
 * cid query. Products whose URL cannot be built are dropped without notice. WebDataAccess
 * downloads from these URLs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;
using VelvoRo.Libraries.Constants_;

namespace VelvoRo.Components.WebDataAccess
{
  public class UriBuilder : IUriBuilder
  {
    private readonly IUriStringValidator _uriStringValidator;
    private readonly IFileDataAccess _fileDataAccess;
    private readonly IProductsConfigServiceClient _productsConfigServiceClient;

    public UriBuilder(IUriStringValidator uriStringValidator, IFileDataAccess fileDataAccess, IProductsConfigServiceClient productsConfigServiceClient)
    {
      _uriStringValidator = uriStringValidator;
      _fileDataAccess = fileDataAccess;
      _productsConfigServiceClient = productsConfigServiceClient;
    }

    public IEnumerable<AppNameWithUri> BuildUrisForSetupInfos(DownloadUrlParameter downloadUrlParameter)
    {
      var applicationsWithUris = new List<AppNameWithUri>();
      // Each ProductInfo is projected into an AppIdWithAppName, mapping ApplicationSetup to
      // ApplicationSetupName, so that CreateUri receives a single shape.
      var allKnownProducts = _productsConfigServiceClient.SyratoProductsWithSetups.ProductInfos.Select(x => new AppIdWithAppName() { ApplicationId = x.ApplicationId, ApplicationSetupName = x.ApplicationSetup, ApplicationName = x.ApplicationName });
      foreach (var product in allKnownProducts)
      {
        // The empty catch drops any product whose URL fails, such as a missing dictionary key or
        // an invalid Uri, and the loop carries on with the next product.
        try
        {
          applicationsWithUris.Add(CreateUri(product, downloadUrlParameter, ".dat"));
        }
        catch {}
      }

      return applicationsWithUris;
    }

    private AppNameWithUri CreateUri(AppIdWithAppName appIdWithAppName, DownloadUrlParameter downloadUrlParameter, string extension)
    {
      var appNameWithoutExtension = _fileDataAccess.DeleteExtension(appIdWithAppName.ApplicationSetupName);
      // As an example, with beginning B, folder F, cleaned name N and OsaId 42, the result is "B"
      // + "F" + "Last/" + "N" + ".dat" + "?cid=42"; WebDataAccess depends on the "Last/" segment
      // being present.
      var uriString = MainUrlParts.MainUrlBeginnings[downloadUrlParameter.CurrentCountry];
      uriString += GetUriForAppFolder(appIdWithAppName.ApplicationId, downloadUrlParameter);
      uriString += "Last/";
      var appNameCleanedForUrl = appNameWithoutExtension;
      uriString += _uriStringValidator.CleanUrlParameter(appNameCleanedForUrl);
      uriString += extension;
      uriString += "?cid=";
      uriString += _uriStringValidator.CleanUrlParameter(downloadUrlParameter.OsaId.ToString());
      var appNameWithUri = CreateAppNameWithUri(appNameWithoutExtension, uriString, appIdWithAppName);
      return appNameWithUri;
    }

    private string GetUriForAppFolder(int appId, DownloadUrlParameter downloadUrlParameter)
    {
      // App id 9000 is the only id whose folder is looked up by the pair of country number and
      // SolutionId instead of by app id.
      if (appId == 9000) return MainUrlParts.UrlAppFolderNamesForVcs[new Tuple<int, int>((int)downloadUrlParameter.CurrentCountry, downloadUrlParameter.SolutionId)];
      if (downloadUrlParameter.CurrentCountry == Country.Germany)
        return MainUrlParts.UrlAppFolderNamesGermany[appId];
      if (downloadUrlParameter.CurrentCountry == Country.Austria)
        return MainUrlParts.UrlAppFolderNamesAustria[appId];
      // For a country other than Germany or Austria this returns null, and += null appends
      // nothing, so the URL has no folder segment.
      return null;
    }

    private AppNameWithUri CreateAppNameWithUri(string applicationName, string uriString, AppIdWithAppName appIdWithAppName)
    {
      // The Uri constructor throws for a string that is not a valid absolute URI, and the catch in
      // BuildUrisForSetupInfos then skips that product.
      var appNameWithUri = new AppNameWithUri()
      {
        DownloadUri = new Uri(uriString),
        ApplicationSetupName = applicationName,
        ApplicationId = appIdWithAppName.ApplicationId,
        ApplicationName = appIdWithAppName.ApplicationName
      };

      return appNameWithUri;
    }
  }
}
