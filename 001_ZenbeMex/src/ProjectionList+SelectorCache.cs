internal sealed partial class ProjectionList
{
    [global::System.Serializable]
    private sealed partial class SelectorCache
    {
        /// <summary>
        /// Null until the first BuildItems call stores a delegate here; later calls reuse that
        /// delegate instead of creating another.
        /// </summary>
        public static global::System.Func<FrameSet, Paragraph4> CachedSelector;

        public static readonly ProjectionList.SelectorCache Instance = new ProjectionList.SelectorCache();

        public SelectorCache()
        {
        }
    }
}
