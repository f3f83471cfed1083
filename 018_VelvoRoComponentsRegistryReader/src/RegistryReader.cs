/*
 * Reads two integer settings from HKLM\SOFTWARE\SYRATO\9000\Allgemein, reopening that key path on
 * each call. Failures to open or read give fixed fallbacks, and values that are not integers
 * become -5.
 */
using System;
using Microsoft.Win32;

namespace VelvoRo.Components.RegistryReader_
{
    public class RegistryReader :VelvoRo.DataContracts.OperationContracts_.IRegistryReader
    {

        public int GetVariantId()
        {
            object tmpVariantId;

            try
            {
                tmpVariantId = OpenSubKeyToSyratoApp().GetValue("UseVIS");
            }
            catch (Exception e)
            {
                tmpVariantId = 2;
            }

            // A missing value gives null and becomes -5, as does a string such as "1", since only
            // a boxed int matches. The catch fallback 2 passes through unchanged.
            int variantId = tmpVariantId as int? ?? -5;


            return variantId;
        }

        public int GetGcsId()
        {

            object tmpGcsId;

            try
            {
                tmpGcsId = OpenSubKeyToSyratoApp().GetValue("GCS");
            }
            catch (Exception e)
            {
                tmpGcsId = 0;
            }

            // Same rule as the variant id, but the catch fallback here is 0.
            int gcsId = tmpGcsId as int? ?? -5;


            return gcsId;
        }


        /// <summary>
        /// OpenSubKey returns null for an absent level, so the next call throws. Both getters catch
        /// that.
        /// </summary>
        private static RegistryKey OpenSubKeyToSyratoApp()
        {

            RegistryKey lm = Registry.LocalMachine;
            RegistryKey software = lm.OpenSubKey("SOFTWARE");
            RegistryKey syrato = software.OpenSubKey("SYRATO");
            RegistryKey syrato9000 = syrato.OpenSubKey("9000");
            RegistryKey allgemein = syrato9000.OpenSubKey("Allgemein");

            return allgemein;
        }
    }
}
