using GalnoRas.Metadata.Standards.Xmp;

internal sealed partial class XmpArrayNodes : ProviderBase, IXmpReader
{
    /// <summary>
    /// Represents an item of an XMP array.
    /// </summary>
    internal sealed partial class XmpArrayItem
    {
        /// <summary>
        /// Array type.
        /// </summary>
        private XmpArrayType arrayType;

        /// <summary>
        /// Item info.
        /// </summary>
        private ArrayItemInfo itemInfo;

        /// <summary>
        /// arrayType and itemInfo go through auid rather than being assigned directly in this
        /// constructor.
        /// </summary>
        public XmpArrayItem(XmpArrayType arrayType, ArrayItemInfo itemInfo)
        {
            auid(arrayType);
            auid(itemInfo);
        }
    }
}
