/*
 * Finds the stored connection string for an application id in the Windows registry, first under
 * the current user and then under the local machine. It decodes the value when it starts with a
 * marker prefix and hands the result to AdoConnectionStringFunctions.ConvertToAdoConnectionString.
 * Registry and decoding failures are swallowed rather than thrown. The lookups then return null,
 * and the decoder returns an empty string.
 */
namespace SYRATO.Vb6Foundation.DatabaseFunctions_
{
    using System;
    using System.Text;
    using Microsoft.VisualBasic;
    using Microsoft.Win32;

    /// <summary>
    /// Stellt Methoden für die Registry-Verwaltung bereit.
    /// </summary>
    public static class ReadConnectionStringFromRegistry
    {
        /// <summary>
        /// Gibt den Verbindungszeichenfolgen-Wert, gesucht unter den im Rahmen der Anwendungs-Installation verwendeten Registry-Schlüsseln, des übergebenen Anwendungs-Ids zurück.
        /// </summary>
        public static string GetConnectionStringFromApplicationId(int applicationId)
        {
            // The current-user entry is read first, so a per-user value takes precedence over the
            // machine-wide default.
            var result = GetRegistryKeyValueCurrentUser(@"Software\SYRATO\SYRATO DBConnect\App" + applicationId);

            // Only null (key or value missing, or a read error) falls back to the machine key; an
            // empty user value skips the fallback and makes the method return null below.
            if (result is null)
            {
                result = GetRegistryKeyValueLocalMachine(GetKeyNameForLocalMachine(applicationId));
            }

            if (string.IsNullOrWhiteSpace(result))
            {
                return null;
            }

            result = Intern_Decrypt(result);
            return AdoConnectionStringFunctions.ConvertToAdoConnectionString(result);
        }

        private static string GetKeyNameForLocalMachine(int applicationId)
        {
            string result;

            // On a 64-bit system the path names the Wow6432Node branch, where the 32-bit view of
            // HKLM\SOFTWARE is stored.
            if (Environment.Is64BitOperatingSystem)
            {
                result = @"SOFTWARE\Wow6432Node\SYRATO\Defaults\SYRATO DBConnect\App" + applicationId;
            }
            else
            {
                result = @"SOFTWARE\SYRATO\Defaults\SYRATO DBConnect\App" + applicationId;
            }

            return result;
        }

        private static string GetRegistryKeyValueLocalMachine(string keyName)
        {
            if (string.IsNullOrWhiteSpace(keyName))
            {
                return null;
            }

            try
            {
                var registryKey = Registry.LocalMachine.OpenSubKey(keyName);

                if (registryKey != null)
                {
                    // A value that is not a string makes the cast throw InvalidCastException,
                    // which the catch turns into null.
                    return (string)registryKey.GetValue("ConnectStringADO");
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        private static string GetRegistryKeyValueCurrentUser(string keyName)
        {
            if (string.IsNullOrWhiteSpace(keyName))
            {
                return null;
            }

            try
            {
                var registryKey = Registry.CurrentUser.OpenSubKey(keyName);

                if (registryKey != null)
                {
                    return (string)registryKey.GetValue("ConnectStringADO");
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Text without the marker is returned unchanged. Text with it is read in two-character
        /// groups, and each group becomes one character. The group's numeric value from
        /// Intern_SYRATONumber2Decimal, minus the group's 1-based position, is the character code.
        /// Any exception leaves the result as an empty string.
        /// </summary>
        private static string Intern_Decrypt(string strText)
        {
            var result = string.Empty;
            var i = 0;
            var stringBuilder = new StringBuilder();
            var kszChar = string.Empty;

            try
            {
                if (strText.StartsWith(@">!§$%&SYRATO<"))
                {
                    // Math.Max(10, 0) is 10, so the first ten characters are dropped.
                    strText = strText.Substring(Math.Max(10, 0));

                    if (strText == @"")
                    {
                        result = @"";
                    }
                    else
                    {
                        i = 0;

                        for (var kszIndex = 1; kszIndex <= strText.Length; kszIndex += 2)
                        {
                            // Math.Min shortens the last group to one character when the remaining
                            // text has odd length.
                            kszChar = strText.Substring(kszIndex - 1, Math.Min(2, strText.Length - (kszIndex - 1)));
                            i = Intern_SYRATONumber2Decimal(kszChar);
                            // (kszIndex + 1) / 2 is the group number: kszIndex 1 gives 1, kszIndex
                            // 3 gives 2.
                            i -= (kszIndex + 1) / 2;
                            // Strings.Chr throws for codes outside its range, which ends decoding
                            // with an empty result.
                            stringBuilder.Append(Strings.Chr(i).ToString());
                        }

                        result = stringBuilder.ToString();
                    }
                }
                else
                {
                    result = strText;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Reads the text as a positional number whose base is the alphabet's length. Each
        /// character's digit is its 1-based position in the alphabet, weighted by the base raised
        /// to the number of characters after it. For a two-character group XY: (position of X) *
        /// base + (position of Y). The characters '0', '-' and 'V' add nothing but still take a
        /// place, and so does any character not in the alphabet, since IndexOf returns -1 for it.
        /// Any exception, such as an overflow in the int conversions, gives 0.
        /// </summary>
        private static int Intern_SYRATONumber2Decimal(string syratoNumber)
        {
            var result = 0;

            try
            {
                var syratoNumberSystem = string.Empty;
                var numberLength = 0;
                var result10 = 0;
                double numberValue = 0;

                string workSyratoNumber;
                int highestDigitDigit;

                syratoNumberSystem = "ACDEFGHKL123456789PRSTUWXYZ";
                numberLength = syratoNumberSystem.Length;
                result10 = 0;
                // highestDigitDigit starts at the exponent for the leftmost character and drops by
                // one for each character consumed.
                workSyratoNumber = syratoNumber.ToUpper();
                highestDigitDigit = workSyratoNumber.Length - 1;

                while (workSyratoNumber.Length > 0)
                {
                    if (!workSyratoNumber.StartsWith(@"0") && !workSyratoNumber.StartsWith(@"-") && !workSyratoNumber.StartsWith(@"V"))
                    {
                        numberValue = (int)Math.Pow(numberLength, highestDigitDigit);
                        numberValue *= syratoNumberSystem.IndexOf(workSyratoNumber.Substring(0, Math.Min(1, workSyratoNumber.Length)), StringComparison.CurrentCultureIgnoreCase) + 1;
                        result10 = Convert.ToInt32(result10 + numberValue);
                    }

                    workSyratoNumber = workSyratoNumber.Substring(Math.Max(1, 0));
                    highestDigitDigit -= 1;
                }

                result = result10;
            }
            catch
            {
            }

            return result;
        }
    }
}
