/*
 * Checks two validators with xUnit. SolutionValidator turns a country, a variant id and a workflow
 * id into a ValidationState, which the tests compare as a number. UriStringValidator either cleans
 * a URL parameter or refuses it with an ArgumentException.
 */
using System;
using VelvoRo.Components.Validator_;
using VelvoRo.DataContracts.DataContracts_;
using Xunit;

namespace VelvoRo.Tests
{
    public class ValidatorTests
    {
        [Theory]
        [InlineData(Country.Germany, 1, 0, ValidationState.ValidationOk)]
        [InlineData(Country.Germany, 5, 0, ValidationState.FukNotSupported)]
        [InlineData(Country.Germany, 3, 0, ValidationState.WorkflownotAvailable)]
        [InlineData(Country.Switzerland, 5, (int)WorkflowGcs.ChangeRequest, ValidationState.FukNotSupported)]
        [InlineData(Country.Switzerland, 1, (int)WorkflowGcs.Problem, ValidationState.ValidationOk)]
        [InlineData(Country.Switzerland, 1, -5, ValidationState.WorkflownotAvailable)]
        [InlineData(Country.Austria, 5, 1, ValidationState.ValidationNotImplementedYet)]
        public void SolutionIdFollowsCountryVariantAndWorkflow(Country country, int variantId, int gcsId, ValidationState expected)
        {
            var parameter = new SolutionIdParameter { CountryId = country, VariantId = variantId, GcsId = gcsId };

            // ValidateSolutionId returns an int, so the expected enum value is cast to int before
            // the comparison.
            Assert.Equal((int)expected, new SolutionValidator().ValidateSolutionId(parameter));
        }

        [Fact]
        public void UrlParameterReplacesUmlautsAndEncodesSpaces()
        {
            // The expected result trims the outer spaces and spells ü, ß and ö as ue, ss and oe.
            // It also turns the double space inside the text into a single encoded %20.
            Assert.Equal("Update_Tuer%20Schloss.Groesse", new UriStringValidator().CleanUrlParameter(" Update_Tür  Schloß.Größe "));
        }

        [Theory]
        [InlineData("a/b")]
        [InlineData("   ")]
        public void UrlParameterWithForeignCharactersIsRefused(string parameter)
        {
            // Both a slash and a text made only of blanks must be refused.
            Assert.Throws<ArgumentException>(() => new UriStringValidator().CleanUrlParameter(parameter));
        }
    }
}
