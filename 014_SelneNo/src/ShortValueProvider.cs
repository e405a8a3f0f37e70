    /// <summary>
    /// Abstract IItemLookup whose subclasses map an IConfigNode to a short item index.
    /// </summary>
    internal abstract class ShortValueProvider : IItemLookup
    {
        public abstract short GetItemIndex(IConfigNode node);
    }
