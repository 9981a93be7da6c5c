/*
 * Supplies a looping selector's values as strings of the form numerator/divisor, stepping the
 * numerator up or down and wrapping between MinValue and MaxValue. GetNext and GetPrevious parse
 * the numerator from the text before the slash and rebuild the string with the current Divisor, so
 * the divisor part of the incoming item is ignored. Selection state and change notification come
 * from LoopingDataSourceBase.
 */
using System;

namespace PocketRuler.ViewModels
{
    public class FractionLoopingDataSource : LoopingDataSourceBase

    {
       
        public int divisor;
        private int minValue;
        private int maxValue;
        private int increment;

        /// <summary>
        /// MaxValue is assigned before MinValue because each setter checks against the other: with
        /// both at 0, setting MinValue first would throw. The max argument must therefore be at
        /// least 1.
        /// </summary>
        public FractionLoopingDataSource(int min, int max, int inc, int div) 
        {
            MaxValue = max;
            MinValue = 0;
            Increment = 1;
            Divisor = div;
            SelectedItem = "0/16";
        }

        public int MinValue
        {
            get { return minValue; }
            set
            {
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

        public int Divisor
        {
            get { return divisor; }
            set 
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Divisor", "Divisor cannot be less than or equal to zero");
                }

                divisor = value;
            }
        }

        public override object GetNext(object relativeTo)
        {
            string number = (string)relativeTo;

            // Convert.ToInt32 throws FormatException if the text before the slash is not an
            // integer, and the cast throws InvalidCastException if relativeTo is not a string.
            var nextValue = Convert.ToInt32(number.Split('/')[0]) + Increment;
            // The wrap goes to MinValue itself, not by remainder: with max 15, divisor 16 and
            // increment 1, 15/16 becomes 0/16.
            if (nextValue > MaxValue)
            {
                nextValue = MinValue;
            }
            return nextValue.ToString() + '/' + Divisor.ToString();
        }

        public override object GetPrevious(object relativeTo)
        {
            string number = (string)relativeTo;
            
            var nextValue = Convert.ToInt32(number.Split('/')[0]) - Increment;
            // Going below MinValue jumps to MaxValue: with max 15, 0/16 steps back to 15/16.
            if (nextValue < MinValue)
            {
                nextValue = MaxValue;
            }
            return nextValue.ToString() + '/' + Divisor.ToString();
        }
    }
}
