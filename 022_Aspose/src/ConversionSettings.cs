/*
 * Holds three conversion options behind paired getter and setter methods. Each setter rejects an
 * out-of-range enum value with ArgumentOutOfRangeException before storing it, so a failed call
 * leaves the old value in place.
 */
using System;

internal sealed class ConversionSettings
    {
        private bdg _predictor;
        private cei _alphaStorage;
        private StringComparison _comparison;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversionSettings"/> class.
        /// </summary>
        public ConversionSettings()
        {
            // Ordinal is the starting comparison; the two other fields start at the zero value of
            // their enums.
            _comparison = StringComparison.Ordinal;
        }

        public bdg Predictor()
        {
            return _predictor;
        }

        public void Predictor(bdg value)
        {
            // Accepts only numeric values from 0 through bdg.Embedded, so a cast integer outside
            // that span, such as -1, throws.
            if (value < 0 || value > bdg.Embedded)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            _predictor = value;
        }

        public cei AlphaStorage()
        {
            return _alphaStorage;
        }

        public void AlphaStorage(cei value)
        {
            // Same bound check as Predictor, with cei.Associated as the highest accepted value.
            if (value < 0 || value > cei.Associated)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            _alphaStorage = value;
        }

        public StringComparison Comparison()
        {
            return _comparison;
        }

        public void Comparison(StringComparison value)
        {
            // The bounds are the lowest and highest StringComparison members, so an undefined cast
            // such as (StringComparison)6 is refused.
            if (value < StringComparison.CurrentCulture || value > StringComparison.OrdinalIgnoreCase)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            _comparison = value;
        }
    }
