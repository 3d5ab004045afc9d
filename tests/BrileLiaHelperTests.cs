/*
 * Checks three helpers by example: prefix stripping, the exclusive upper bounds of the shared
 * random source, and that a collection copy does not follow later changes to its source.
 */
using System.Collections.Generic;
using System.Linq;
using BrileLia;
using BrileLia.Utilities;
using Xunit;

namespace Zusi.Tests
{
    public class BrileLiaHelperTests
    {
        [Fact]
        public void StripPrefixRemovesOnlyALeadingPrefix()
        {
            // The space after the prefix stays, since only the prefix's own characters are cut.
            Assert.Equal(" 101", PathHelper.StripPrefix("BR 101", "BR"));
            Assert.Equal("101 BR", PathHelper.StripPrefix("101 BR", "BR"));
        }

        [Fact]
        public void RandomizerUpperBoundsAreExclusive()
        {
            Assert.All(Enumerable.Range(0, 100).Select(_ => Randomizer.Next(5, 7)), n => Assert.InRange(n, 5, 6));
            Assert.Equal(0, Randomizer.Next(1));
        }

        [Fact]
        public void ToObservableCollectionCopiesTheSourceOnce()
        {
            var source = new List<int> { 1, 2 };
            var copy = source.ToObservableCollection();
            source.Add(3);
            Assert.Equal(new[] { 1, 2 }, copy);
        }
    }
}
