/*
 * Checks a URL parameter against an allowed set of letters, digits, umlauts, ß, space, underscore,
 * dot and hyphen. It then rewrites umlauts and ß as ASCII and percent-encodes spaces.
 */
using System;
using System.Text.RegularExpressions;

namespace VelvoRo.Components.Validator_
{
    using DataContracts.OperationContracts_;

    public class UriStringValidator : IUriStringValidator
    {
        public string CleanUrlParameter(string parameter)
        {
            // Trimming before the match means outer spaces never fail it, but empty or all-space
            // input still throws because the pattern needs at least one character.
            string cleanedString = parameter.Trim();
            Regex regex = new Regex("^[A-Za-z0-9 öüäÖÜÄß_\\.-]+$");
            bool result = regex.IsMatch(cleanedString);
            if (!result)
            {
                throw new ArgumentException(string.Format("Der string enthält ungültige Zeichen: {0}", parameter));
            }

            // Replace makes one pass, so two spaces become one but four become two.
            cleanedString = cleanedString.Replace("  ", " ");
            cleanedString = cleanedString.Replace("ö", "oe");
            cleanedString = cleanedString.Replace("Ö", "Oe");
            cleanedString = cleanedString.Replace("ü", "ue");
            cleanedString = cleanedString.Replace("Ü", "Ue");
            cleanedString = cleanedString.Replace("ä", "ae");
            cleanedString = cleanedString.Replace("Ä", "Ae");
            cleanedString = cleanedString.Replace("ß", "ss");
            // Spaces are encoded last, so "Größe A" becomes "Groesse%20A".
            cleanedString = cleanedString.Replace(" ", "%20");
            return cleanedString;
        }
    }

}
