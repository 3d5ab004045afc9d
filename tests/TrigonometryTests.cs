/*
 * Checks the angle conversions and golden-section helpers of Trigonometry against known values,
 * passing a precision to each comparison so float and double rounding doesn't fail it.
 */
using System;
using BrileLia;
using Xunit;

namespace Zusi.Tests
{
    public class TrigonometryTests
    {
        [Fact]
        public void ConvertsRadiansAndDegreesBothWays()
        {
            // Float results are compared to 4 or 6 decimal places and double results to 12,
            // because float keeps only about seven significant digits.
            Assert.Equal(180f, Trigonometry.Degrees((float)Math.PI), 4);
            Assert.Equal((float)Math.PI / 2, Trigonometry.Radians(90f), 6);
            Assert.Equal(Math.PI, Trigonometry.Radians(180d), 12);
            Assert.Equal(-90d, Trigonometry.Degrees(-Math.PI / 2), 12);
        }

        [Fact]
        public void SplitsByGoldenSection()
        {
            // SectioAurea returns the larger part and gives back the smaller one through the out
            // parameter, so 100 splits into 61.803 and 38.197.
            double larger = Trigonometry.SectioAurea(100, out double smaller);
            Assert.Equal(61.803, larger, 3);
            Assert.Equal(38.197, smaller, 3);
            Assert.Equal(larger / smaller, Trigonometry.GoldenRatio, 9);
        }

        [Fact]
        public void GoldenRectIsLyingOrUpright()
        {
            // A lying rectangle keeps position and width, and its height is the width divided by
            // the golden ratio (100 gives 61.803); the upright form below multiplies instead
            // (161.803).
            var lying = Trigonometry.GoldenRect(1, 2, 100);
            Assert.Equal(new[] { 1d, 2d, 100d }, new[] { lying.X, lying.Y, lying.Width });
            Assert.Equal(61.803, lying.Height, 3);
            var upright = Trigonometry.GoldenRect(new System.Windows.Point(1, 2), 100, true);
            Assert.Equal(161.803, upright.Height, 3);
        }
    }
}
