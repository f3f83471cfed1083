using System.Text.RegularExpressions;

namespace VelvoRo.Libraries.Constants_
{
    public class RegexLibrary
    {
        public RegexLibrary()
        {
        }

        /// <summary>
        ///     Regular Expression for detecting a valid email address
        ///     see
        ///     <a
        ///         href="http://msdn.microsoft.com/en-us/library/01escwtf.aspx">
        ///         .Net Framework Regular Expressions
        ///     </a>
        /// </summary>
        public static readonly Regex MailAddressRegex = new Regex(
            @"^([a-zäÄöÖüÜß0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-zäÄöÖüÜß0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-zäÄöÖüÜß0-9](?:[a-zäÄöÖüÜß0-9-]*[a-zäÄöÖüÜß0-9])?\.)+[a-zäÄöÖüÜß0-9](?:[a-zäÄöÖüÜß0-9-]*[a-zäÄöÖüÜß0-9])?)$",
            RegexOptions.IgnoreCase);
    }
}
