/*
 * Provides a Left extension that returns at most the first len characters of a string.
 */
namespace SYRATO.Vb6Foundation.CommonFunctions_.ClassExtensions
{
    using System;

    public static class StringExtensions
    {
        public static string Left(this string s, int len)
        {
            if (s == null)
            {
                throw new NullReferenceException();
            }
            if (len <= 0)
            {
                return string.Empty;
            }
            // Substring would throw for a len beyond Length, so for example "abc".Left(5) returns
            // "abc" unchanged.
            if (len < s.Length)
            {
                return s.Substring(0, len);
            }
            return s;
        }
    }
}
