/*
 * Supplies integers for a looping selector, counting by Increment within MinValue to MaxValue and
 * wrapping at either end. Items are boxed ints; selection and change events come from
 * LoopingDataSourceBase.
 */
using System;

namespace PocketRuler.ViewModels
{
    public class IntLoopingDataSource : LoopingDataSourceBase

    {
        private int minValue;
        private int maxValue;
        private int increment;

        /// <summary>
        /// Defaults are 0 to 10 in steps of 1. MaxValue is set first because the MinValue setter
        /// rejects any value not below the current MaxValue, which starts at 0.
        /// </summary>
        public IntLoopingDataSource()
        {
            MaxValue = 10;
            MinValue = 0;
            Increment = 1;
            SelectedItem = 0;
        }

        public int MinValue
        {
            get { return minValue; }
            set
            {
                // Later range changes need the same care: to move the range up, raise MaxValue
                // first; to move it down, lower MinValue first.
                if (value >= MaxValue)
                {
                    throw new ArgumentOutOfRangeException("MinValue", "MinValue cannot be equal or greater than MaxValue");
                }

                minValue = value;
            }
        }

        public int MaxValue
        {
            get { return maxValue; }
            set
            {
                if (value <= MinValue)
                {
                    throw new ArgumentOutOfRangeException("MaxValue", "MaxValue cannot be equal or lower than MinValue");
                }

                maxValue = value;
            }
        }

        public int Increment
        {
            get { return increment; }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Increment", "Increment cannot be less than or equal to zero");
                }

                increment = value;
            }
        }

        public override object GetNext(object relativeTo)
        {
            // The cast requires a boxed int; any other item throws InvalidCastException.
            var nextValue = (int)relativeTo + Increment;
            // Overshoot resets to MinValue exactly: with increment 3 and max 10, 9 goes to 0, not
            // 2.
            if (nextValue > MaxValue)
            {
                nextValue = MinValue;
            }
            return nextValue;
        }

        public override object GetPrevious(object relativeTo)
        {
            var nextValue = (int)relativeTo - Increment;
            // With the defaults, 0 steps back to 10.
            if (nextValue < MinValue)
            {
                nextValue = MaxValue;
            }
            return nextValue;
        }
    }
}
