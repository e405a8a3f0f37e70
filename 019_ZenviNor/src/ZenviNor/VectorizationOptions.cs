using System;

namespace ZenviNor
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class VectorizationOptions
    {
        private bool isThresholdSet;
        private double colorIntensityThreshold;
        private PaperToCadOptions paperToCadOptions;

        /// <summary>
        /// This threshold for colors intensity (from 0 to 1) that define when color of segments are segregated.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if the value is less than 0 or greater than 1.</exception>
        public double ColorIntensitySegregationThreshold
        {
            get
            {
                // The first read without an earlier set fixes the threshold at 0.5 and marks it
                // set, so later reads keep returning 0.5 until a value is assigned.
                if (!isThresholdSet)
                {
                    isThresholdSet = true;
                    colorIntensityThreshold = 0.5;
                }

                return colorIntensityThreshold;
            }
            set
            {
                // Both bounds are inclusive, so 0 and 1 are accepted.
                if (value > 1 || value < 0)
                {
                    throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923417799), ResourceStrings2.GetString(-923410636),  value));
                }

                colorIntensityThreshold = value;
                // Marking the threshold as set stops the getter from replacing the assigned value
                // with the 0.5 default.
                isThresholdSet = true;
            }
        }

        /// <summary>
        /// Gets / Sets the PaperToCAD options.
        /// </summary>
        public PaperToCadOptions PaperToCadOptions
        {
            get { return paperToCadOptions; }
            set { paperToCadOptions = value; }
        }

    }
}
