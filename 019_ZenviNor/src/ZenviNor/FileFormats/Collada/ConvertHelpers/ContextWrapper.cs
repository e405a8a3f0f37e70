namespace ZenviNor.FileFormats.Collada.ConvertHelpers
{
	using ZenviNor.FileFormats.Collada.FileParser;

	/// <summary>
	/// Wraps a coded value together with its length.
	/// </summary>
	internal sealed class ContextWrapper : TypedWrapper
    {
        /// <summary>
        /// The length is parsed once in the constructor, and the getters use that value.
        /// </summary>
        private readonly CssLength cssLength;

        private ContextWrapper(CodedValue sootSceneLoader) : base(sootSceneLoader)
        {
            cssLength = CssLength.FromAny(sootSceneLoader);
        }

        internal static ContextWrapper Create(CodedValue sootSceneLoader)
        {
            return new ContextWrapper(sootSceneLoader);
        }

        /// <summary>
        /// Gets whether the wrapped length is inherited.
        /// </summary>
        /// <returns>True if the length is inherited.</returns>
        public bool IsEnabled()
        {
            // Reports only the inherit state of the length, not whether a value was set.
            return cssLength.IsInherit();
        }

        public WeightedOwner GetSettings()
        {
            return cssLength;
        }
    }
}
