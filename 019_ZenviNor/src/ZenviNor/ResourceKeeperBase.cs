/*
 * Adapts resource events to an ISvgResourceKeeperCallback. Each handler converts its arguments to
 * the callback's types and calls it; for fonts, it also copies the callback's changes back into
 * the entry.
 */
namespace ZenviNor
{
    internal sealed class ResourceKeeperBase : ResourceKeeperBase2
    {
        private ImageOptions.SvgOptionsParameters.ISvgResourceKeeperCallback callback;
        internal ResourceKeeperBase(ImageOptions.SvgOptionsParameters.ISvgResourceKeeperCallback a)
        {
            this.callback = a;
        }
        /// <summary>
        /// Fields are mapped in pairs: thumbnail stream to DestFontStream, IsCompressed to
        /// DisposeStream, tag to FontFileUri and parent to FontStoreType. The enum casts keep the
        /// numeric value, so both enums must use matching numbers.
        /// </summary>
        public void HandleFontStoring(ResourceEntry a)
        {
            ImageOptions.SvgOptionsParameters.FontStoringArgs b = new ImageOptions.SvgOptionsParameters.FontStoringArgs
            {
                DestFontStream = a.GetThumbnailStream(),
                DisposeStream = a.GetIsCompressed(),
                FontFileUri = a.GetTag(),
                FontStoreType = (ImageOptions.SvgOptionsParameters.FontStoreType)a.GetParent()
            };
            b.SetName(a.GetName());
            b.SetDataStream(a.GetDataStream());
            callback.OnFontResourceReady(b);
            a.SetThumbnailStream(b.DestFontStream);
            a.SetIsCompressed(b.DisposeStream);
            a.SetTag(b.FontFileUri);
            a.SetParent((FontStoreKind)b.FontStoreType);
        }
        public string HandleImageResource(byte[] a, SvgImageKind b, string c, ref bool g)
        {
            // g is passed by ref, so any change the callback makes to it reaches the caller.
            ImageOptions.SvgOptionsParameters.SvgImageType d = (ImageOptions.SvgOptionsParameters.SvgImageType)b;
            return callback.OnImageResourceReady(a, d, c, ref g);
        }
        public string HandleSvgDocument(byte[] a, string b)
        {
            return this.callback.OnSvgDocumentReady(a, b);
        }
    }
}
