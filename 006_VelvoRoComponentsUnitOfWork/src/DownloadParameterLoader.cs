/*
 * Builds the parameter object for the download-URL request by gathering the OSA id and current
 * country from IDataAccess, the variant and GCS ids from IRegistryReader, and a solution id that
 * ISolutionValidator derives from the country, variant and GCS values. GetSettingsForDownloadUrl
 * is the only public entry point; the two private factories only copy values into the contracts.
 */
using System;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;

namespace VelvoRo.Components.UnitOfWork
{
    public class DownloadParameterLoader : IDownloadParameterLoader
    {
        private readonly IDataAccess _dataAccess;
        private readonly IRegistryReader _registryReader;
        private readonly ISolutionValidator _solutionValidator;

        public DownloadParameterLoader(IDataAccess dataAccess, IRegistryReader registryReader, ISolutionValidator solutionValidator)
        {
            _dataAccess = dataAccess;
            _registryReader = registryReader;
            _solutionValidator = solutionValidator;
        }

        public DownloadUrlParameter GetSettingsForDownloadUrl()
        {
            var osaIdString = _dataAccess.GetOsaId();
            // The country travels as an int between the helpers and is cast back to Country in
            // each factory, so both contracts receive the same value.
            var currentCountryId = (int)_dataAccess.GetCurrentCountry();
            // Guid.Parse throws if the stored OSA id is not a well-formed GUID, so a malformed id
            // stops the load before any registry read.
            var osaGuid = Guid.Parse(osaIdString);
            var variantId = _registryReader.GetVariantId();
            var gcsId = _registryReader.GetGcsId();
            var solutionIdParameter = CreateSolutionIdParameter(currentCountryId, variantId, gcsId);
            var solutionId = _solutionValidator.ValidateSolutionId(solutionIdParameter);
            var downloadUrlParameter = CreateDownloadUrlParameter(osaGuid, currentCountryId, variantId, solutionId);
            return downloadUrlParameter;
        }

        private SolutionIdParameter CreateSolutionIdParameter(int countryId, int variantId, int gcsId)
        {
            var solutionIdParameter = new SolutionIdParameter
            {
                GcsId = gcsId,
                CountryId = (Country)countryId,
                VariantId = variantId
            };

            return solutionIdParameter;
        }

        private DownloadUrlParameter CreateDownloadUrlParameter(Guid osaGuid, int countryId, int variantId, int solutionId)
        {
            var downloadUrlParameter = new DownloadUrlParameter
            {
                CurrentCountry = (Country)countryId,
                OsaId = osaGuid,
                VariantId = variantId,
                SolutionId = solutionId
            };

            return downloadUrlParameter;
        }
    }
}
