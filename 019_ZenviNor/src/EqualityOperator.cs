    internal sealed partial class EqualityOperator : IndexRange2
    {
        /// <summary>
        /// One shared instance is created with -1 for both base arguments, and GetInstance returns
        /// it on every call.
        /// </summary>
        private static readonly EqualityOperator instance = new EqualityOperator(-1, -1);

        public override StepTokenKind CreateHandle()
        {
            // Identifies this token as StepTokenKind.Equals.
            return StepTokenKind.Equals;
        }

        public override string ToString()
        {
            return ResourceStrings2.GetString(-923302744);
        }

        public static EqualityOperator GetInstance()
        {
            return EqualityOperator.instance;
        }
    }
