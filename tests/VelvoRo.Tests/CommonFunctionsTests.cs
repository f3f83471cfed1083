/*
 * Pins three string helpers by their results: part-number cleaning with a removal list, a null
 * list and null parameters; an XOR transform that must undo itself and refuse a blank input; and
 * Left, which clips to the string's length.
 */
using System;
using SYRATO.Vb6Foundation.CommonFunctions_;
using SYRATO.Vb6Foundation.CommonFunctions_.ClassExtensions;
using SYRATO.Vb6Foundation.DataContracts.GetCleanPartNumber;
using Xunit;

namespace VelvoRo.Tests
{
    public class CommonFunctionsTests
    {
        [Fact]
        public void CleanPartNumberRemovesTheGivenStringsAndSpacesAndUppercases()
        {
            // The removal list strips "-" and "/", then spaces go and the rest is uppercased, so
            // "ab-12 /cd" becomes "AB12CD".
            var parameters = new GetCleanPartNumberParams("ab-12 /cd", new[] { "-", "/" });

            Assert.Equal("AB12CD", CleanPartNumber.GetCleanPartNumber(parameters));
            Assert.Equal(string.Empty, CleanPartNumber.GetCleanPartNumber(new GetCleanPartNumberParams(" ", new[] { "-" })));
            // With a null removal list only the case changes, so the hyphen stays.
            Assert.Equal("AB-1", CleanPartNumber.GetCleanPartNumber(new GetCleanPartNumberParams("ab-1", null)));
            Assert.Throws<ArgumentNullException>(() => CleanPartNumber.GetCleanPartNumber(null));
        }

        [Fact]
        public void XorEncryptionIsItsOwnInverse()
        {
            var encrypted = EncryptOrDecrypt.EncryptOrDecryptXor("Geheim 42");

            Assert.NotEqual("Geheim 42", encrypted);
            Assert.Equal("Geheim 42", EncryptOrDecrypt.EncryptOrDecryptXor(encrypted));
            Assert.Throws<ArgumentException>(() => EncryptOrDecrypt.EncryptOrDecryptXor(" "));
        }

        [Fact]
        public void LeftTakesAtMostTheGivenLength()
        {
            Assert.Equal("VCS", "VCS.exe".Left(3));
            Assert.Equal("VCS", "VCS".Left(10));
            Assert.Equal(string.Empty, "VCS".Left(0));
        }
    }
}
