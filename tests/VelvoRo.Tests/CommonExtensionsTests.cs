/*
 * Checks that LeftJoin keeps an outer item with no match, passing null as its inner item, and
 * otherwise yields one result per match, in outer order.
 */
using System.Linq;
using SYRATO.CommonExtensions;
using Xunit;

namespace VelvoRo.Tests
{
    public class CommonExtensionsTests
    {
        [Fact]
        public void LeftJoinKeepsOuterItemsWithoutMatchAndRepeatsForEachMatch()
        {
            var online = new[] { 9000, 110000 };
            var installed = new[] { new { Id = 9000, Pc = "PC1" }, new { Id = 9000, Pc = "PC2" } };

            var joined = online.LeftJoin(installed, id => id, item => item.Id, (id, item) => id + ":" + (item?.Pc ?? "-")).ToList();

            Assert.Equal(new[] { "9000:PC1", "9000:PC2", "110000:-" }, joined);
        }
    }
}
