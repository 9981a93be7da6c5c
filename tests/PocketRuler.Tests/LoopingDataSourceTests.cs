/*
 * Checks the looping sources behind the calibration pickers. Stepping past either end of a range
 * comes back at the other end. Each listed bad range, zero step or zero denominator throws
 * ArgumentOutOfRangeException. Setting the selection the source already holds raises no
 * SelectionChanged.
 */
using System;
using PocketRuler.ViewModels;
using Xunit;

namespace PocketRuler.Tests
{
    /// <summary>
    /// The calibration pickers rest on these rules.
    /// </summary>
    public class LoopingDataSourceTests
    {
        [Fact]
        public void WholeNumbersWrapAroundTheirRange()
        {
            var source = new IntLoopingDataSource() { MinValue = 1, MaxValue = 10 };

            Assert.Equal(6, source.GetNext(5));
            Assert.Equal(1, source.GetNext(10));
            Assert.Equal(10, source.GetPrevious(1));
        }

        [Fact]
        public void SixteenthsWrapAroundTheirRange()
        {
            // As the asserts read it, these are numerators 0 to 15 in steps of 1 over 16, so 15/16
            // steps on to 0/16.
            var source = new FractionLoopingDataSource(0, 15, 1, 16);

            Assert.Equal("8/16", source.GetNext("7/16"));
            Assert.Equal("0/16", source.GetNext("15/16"));
            Assert.Equal("15/16", source.GetPrevious("0/16"));
        }

        [Fact]
        public void RangeChecksRefuseAnEmptyRangeOrStep()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new IntLoopingDataSource() { MinValue = 10 });
            Assert.Throws<ArgumentOutOfRangeException>(() => new IntLoopingDataSource() { MaxValue = 0 });
            Assert.Throws<ArgumentOutOfRangeException>(() => new IntLoopingDataSource() { Increment = 0 });
            Assert.Throws<ArgumentOutOfRangeException>(() => new FractionLoopingDataSource(0, 0, 1, 16));
            Assert.Throws<ArgumentOutOfRangeException>(() => new FractionLoopingDataSource(0, 15, 1, 0));
        }

        [Fact]
        public void OnlyANewSelectionIsAnnounced()
        {
            var source = new UnitLoopingDataSource();
            object added = null;
            source.SelectionChanged += (o, e) => added = e.AddedItems[0];

            // cm is already selected, so added stays null; the item after it is inch, which the
            // next set announces.
            source.SelectedItem = "cm";
            Assert.Null(added);
            source.SelectedItem = source.GetNext(source.SelectedItem);
            Assert.Equal("inch", added);
        }
    }
}
