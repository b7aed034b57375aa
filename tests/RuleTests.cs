/*
 * Checks the two value converters and the random helper directly, without starting the device, by
 * comparing results for chosen inputs.
 */
using System.Globalization;
using System.Linq;
using _16Puzzle;
using Xunit;

namespace Tests
{
    public class ConverterTests
    {
        [Fact]
        public void LevelConverter_LabelsTheRoundedCount_AndMinusOneOutsideOneToTen()
        {
            LevelConverter level = new LevelConverter();
            Assert.Equal("It's getting tougher.", level.Convert(6.4, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("Extra hard", level.Convert(7.6, typeof(string), null, CultureInfo.InvariantCulture));
            // 0.4 rounds to 0 and 11.0 lies above ten, so both give -1; the int 5 on the next line
            // also gives -1 although it lies in range.
            Assert.Equal(-1, level.Convert(0.4, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(-1, level.Convert(11.0, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(-1, level.Convert(5, typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TruncationConverter_RoundsToEven_AndPassesOtherValues()
        {
            TruncationConverter truncation = new TruncationConverter();
            // Halves go to the even neighbour: 4.5 drops to 4 and 5.5 rises to 6, while a string
            // comes back unchanged.
            Assert.Equal(4.0, truncation.Convert(4.5, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(6.0, truncation.Convert(5.5, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("x", truncation.Convert("x", typeof(string), null, CultureInfo.InvariantCulture));
        }
    }

    public class HelperTests
    {
        [Fact]
        public void UniqueRandoms_GivesCountDistinctValuesInsideLowerToUpper()
        {
            // Sixteen values from 1 up to but not including 17 must give each of 1 to 16 once.
            var randoms = Helper.UniqueRandoms(16, 1, 17);
            Assert.Equal(16, randoms.Distinct().Count());
            Assert.All(randoms, r => Assert.InRange(r, 1, 16));
        }
    }
}
