    internal sealed partial class DoubleOperand : StepperBase
    {
        private readonly double _value;

        public DoubleOperand(double value)
        {
            _value = value;
        }

        /// <summary>
        /// The fixed index 4, which TryStep requires a request to carry.
        /// </summary>
        internal override int GetIndex()
        {
            return 4;
        }

        internal override double GetValue()
        {
            return _value;
        }

        internal static DoubleOperand CreateDefault()
        {
            return new DoubleOperand();
        }

        /// <summary>
        /// Builds a new operand only for index 4 and a value from 0 up to, but not including,
        /// 32768. For example, 32767.9 succeeds, while 32768 or -0.1 return false with result left
        /// null.
        /// </summary>
        internal override bool TryStep(int index, double value, out StepperBase result)
        {
            result = null;
            if (index != GetIndex())
            {
                return false;
            }

            if (value < 0d)
            {
                return false;
            }

            if (value >= 32768d)
            {
                return false;
            }

            result = new DoubleOperand(value);
            return true;
        }
    }
