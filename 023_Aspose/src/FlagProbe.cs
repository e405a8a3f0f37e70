internal static class FlagProbe
{
    /// <summary>
    /// Reads the validity flag of the source, if it provides one.
    /// </summary>
    public static FlagResult ProbeFlag(BindingSource source)
    {
        // A source that provides no validity check gives a default result, so the flag is false.
        FlagResult flag = default;
        if ((object)source is IValidatable validatable)
        {
            flag.SetFlag(validatable.IsValid());
        }
        return flag;
    }
    /// <summary>
    /// Holds a probed flag.
    /// </summary>
    internal struct FlagResult
    {
        /// <summary>
        /// The flag value.
        /// </summary>
        private bool flag;
        /// <summary>
        /// Gets the flag.
        /// </summary>
        public readonly bool GetFlag()
        {
            return flag;
        }

        /// <summary>
        /// Sets the flag.
        /// </summary>
        public void SetFlag(bool value)
        {
            flag = value;
        }
    }
}
