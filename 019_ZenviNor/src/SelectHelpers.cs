internal static partial class SelectHelpers {
    /// <summary>
    /// Holds one zero-length array per element type, kept in a static field.
    /// </summary>
    private static class EmptyArray<T>
    {
        // Fields
        internal static readonly T[] Empty;

        // Methods
        static EmptyArray()
        {
            // The static constructor runs once per element type, so Empty is the same instance on
            // every read.
            SelectHelpers.EmptyArray<T>.Empty = new T[0];
        }
    }
}
