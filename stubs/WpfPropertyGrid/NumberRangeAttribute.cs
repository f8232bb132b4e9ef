// Stand-in for the outside WpfPropertyGrid library: the range of a SliderPropertyValueEditor.
using System;

namespace WpfPropertyGrid
{
    [AttributeUsage(AttributeTargets.Property)]
    public class NumberRangeAttribute : Attribute
    {
        /// <summary>Precision is the number of decimals of step.</summary>
        public NumberRangeAttribute(double min, double max, double step)
            : this(min, max, step, DecimalsOf(step))
        {
        }

        /// <summary>Values are rounded to precision decimals.</summary>
        public NumberRangeAttribute(double min, double max, double step, int precision)
        {
            Min = min;
            Max = max;
            Step = step;
            Precision = precision;
        }

        public double Min { get; }

        public double Max { get; }

        public double Step { get; }

        public int Precision { get; }

        private static int DecimalsOf(double step)
        {
            int decimals = 0;
            while (decimals < 10 && Math.Round(step, decimals) != step)
                decimals++;
            return decimals;
        }
    }
}
