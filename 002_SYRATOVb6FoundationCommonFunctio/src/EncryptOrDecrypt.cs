/*
 * XORs each character code of a string with 228, so calling it again on the result restores the
 * input; null or whitespace-only input throws.
 */
namespace SYRATO.Vb6Foundation.CommonFunctions_
{
    using Microsoft.VisualBasic;
    using System;
    using System.Text;

    public class EncryptOrDecrypt
    {
        public static string EncryptOrDecryptXor(string data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (string.IsNullOrWhiteSpace(data))
            {
                throw new ArgumentException("Es wurde kein String zum ver- bzw. entschlüsseln angegeben", "data");
            }

            StringBuilder stringBuilder = new StringBuilder();
            int length = data.Length;


            string Char;
            int pText, Code;

            for (var i = 0; i <= length - 1; i++)
            {
                Char = data.Substring(i, 1);
                pText = (Strings.Asc(Char));
                // A space is turned into code 0 before the XOR, so it comes out as 228.
                if ( pText == 32)
                {
                    pText = 0;
                }
                Code = pText ^ 228;
                // A result of 0 only comes from code 228, which is written as a space, so space
                // and 228 swap and the mapping stays reversible.
                if (Code == 0)
                {
                    Code = 32;
                }
                stringBuilder.Append(Strings.Chr(Code));
            }

            return stringBuilder.ToString();

        }
    }
}
