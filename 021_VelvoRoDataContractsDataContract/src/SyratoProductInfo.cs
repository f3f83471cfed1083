/*
 * Names one application with its executable and setup text; every string starts as null and no
 * path checks happen here.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System;

    public class SyratoProductInfo
    {
        public int ApplicationId { get; set; }

        public string ApplicationName { get; set; }

        public string ApplicationExecuteable { get; set; }

        public string ApplicationSetup { get; set; }
    }
}
