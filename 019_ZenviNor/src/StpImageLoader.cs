/// <summary>
/// The static constructor registers this loader's numeric entry once for the type. Load calls the
/// registry with the same id 13, then reads the container's stream through adgi and returns its
/// result. The nested matcher compares a source name with one resource string.
/// </summary>
internal sealed class StpImageLoader : IImageLoader2
{
    
    static StpImageLoader()
    {
        HandlerRegistry2.RegisterEntry(13, 5, 999445, -10);
    }
    
    private string loaderName = ResourceStrings2.GetString(-923425244);
    
    public StpImageLoader() : 
            base()
    {
    }
    
    public ZenviNor.Image Load(ZenviNor.StreamContainer streamContainer, ZenviNor.LoadOptions loadOptions)
    {
        HandlerRegistry2.DisposeStream<ZenviNor.FileFormats.Stp.StpImage>(streamContainer, 13);
        adgi input = new adgi(streamContainer.Stream, loadOptions);
        return input.flgu();
    }
    
    [global::System.Serializable]
    private sealed class ItemNameMatcher
    {
        
        /// <summary>Default instance.</summary>
        public static readonly StpImageLoader.ItemNameMatcher Instance = new StpImageLoader.ItemNameMatcher();
        
        public static System.Predicate<SourceKey> MatchPredicate;
        
        internal bool Matches(SourceKey message)
        {
            return (message.GetSourceName() == ResourceStrings2.GetString(-923465157));
        }
    }
}
