/*
 * Pairs an application id with its setup and display names, as settable properties only.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System;

    public class AppIdWithAppName
    {
        public int ApplicationId { get; set; }

        public string ApplicationSetupName { get; set; }

        public string ApplicationName { get; set; }
    }
}
