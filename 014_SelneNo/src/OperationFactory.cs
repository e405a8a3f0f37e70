    /// <summary>
    /// Combines two TrueType fonts into a FontMerger and returns it as an IDiffer.
    /// </summary>
    internal static class OperationFactory
    {
        public static IDiffer CreateOperation(TrueTypeFont first, TrueTypeFont second)
        {
            return new FontMerger(first, second);
        }
    }
