/*
 * Checks version comparison and extension stripping on a FileDataAccess built with a null
 * argument.
 */
using VelvoRo.Components.FileDataAccess_;
using Xunit;

namespace VelvoRo.Tests
{
    public class FileDataAccessTests
    {
        /// <summary>
        /// Parts compare as numbers, so 10 beats 9. Trailing zero parts don't count as higher,
        /// while a nonzero extra part does. A blank right side loses and an empty left side loses.
        /// </summary>
        [Theory]
        [InlineData("2.10.0", "2.9.5", true)]
        [InlineData("2.9.5", "2.10.0", false)]
        [InlineData("1.2", "1.2.0.0", false)]
        [InlineData("1.2.0.1", "1.2", true)]
        [InlineData("1.0", " ", true)]
        [InlineData("", "1.0", false)]
        public void VersionsCompareNumericallyPartByPart(string left, string right, bool expected)
        {
            Assert.Equal(expected, new FileDataAccess(null).FirstVersionIsHigherThanSecond(left, right));
        }

        [Fact]
        public void DeleteExtensionKeepsTheFileName()
        {
            Assert.Equal("Update_TCS Service Console", new FileDataAccess(null).DeleteExtension("Update_TCS Service Console.exe"));
        }
    }
}
