namespace SelneNo.FileFormats.Svg
{
    /// <summary>
    /// SVG related events callback.
    /// </summary>
    public class SvgResourceKeeperCallback:ISvgResourceKeeperCallback
    {
        #region Methods
        #region Public
        /// <summary>
        /// Called when Svg has embedded resources like images.
        /// </summary>
        /// <param name="imageData">Image raw data</param>
        /// <param name="imageType">Image type</param>
        /// <param name="suggestedFileName">Suggested file name which can be used if <paramref name="useEmbeddedImage"/> is <c>false</c></param>
        /// <param name="useEmbeddedImage">If true embedded image is used.</param>
        /// <returns>Path for image resource</returns>
        public virtual string OnImageResourceReady(byte[] imageData, SvgImageType imageType, string suggestedFileName, ref bool useEmbeddedImage)
        {
            // Overwriting the ref flag keeps images inline whatever the caller passed in, so the
            // suggested file name is returned but not used as a target.
            useEmbeddedImage = true;
            return suggestedFileName;
        }

        /// <summary>
        /// Called when Svg has embedded fonts.
        /// </summary>
        /// <param name="args">Font storing arguments</param>
        public virtual void OnFontResourceReady(FontStoringArgs args)
        {
            // None makes the converter keep no embedded fonts unless an override chooses another
            // store type.
            args.FontStoreType = FontStoreType.None;
        }

        /// <summary>
        /// Called when the Svg document is ready.
        /// </summary>
        /// <param name="htmlData">HTML data</param>
        /// <param name="suggestedFileName">Suggested file name</param>
        /// <returns>HTML text decoded as UTF-8</returns>
        public virtual string OnSvgDocumentReady(byte[] htmlData, string suggestedFileName)
        {
            // Assumes the converter's output is UTF-8; other encodings would come out garbled.
            return global::System.Text.Encoding.UTF8.GetString(htmlData);
        }

        #endregion
        #region Internal
        internal static ITextDecoder CreateBridge(ISvgResourceKeeperCallback callback)
        {
            return new SvgResourceKeeperCallbackAdapter(callback);
        }

        #endregion
        #endregion

        /// <summary>
        /// Forwards the converter's ITextDecoder events to an ISvgResourceKeeperCallback, so
        /// handlers deriving from this class take effect.
        /// </summary>
        internal sealed class SvgResourceKeeperCallbackAdapter : ITextDecoder
        {
            private ISvgResourceKeeperCallback wrappedCallback;

            internal SvgResourceKeeperCallbackAdapter(ISvgResourceKeeperCallback callback)
            {
                WrappedCallback = callback;
            }

            [Serialized]
            internal ISvgResourceKeeperCallback WrappedCallback
            {
                get { return wrappedCallback; }
                private set { wrappedCallback = value; }
            }

            public string Decode(byte[] data, ResourceKind kind, string suggestedFileName, ref bool useEmbedded)
            {
                // ResourceKind maps onto SvgImageType by numeric value alone, so both enums must
                // keep matching underlying values.
                SvgImageType imageType = (SvgImageType)kind;
                return WrappedCallback.OnImageResourceReady(data, imageType, suggestedFileName, ref useEmbedded);
            }

            public void SetOptions(ExportRequest request)
            {
                // DisposeStream is filled from IsEnabled and FontStoreType from Options by numeric
                // cast, so those pairs must stay aligned in meaning and value.
                FontStoringArgs args = new FontStoringArgs
                {
                    DestFontStream = request.OutputStream,
                    DisposeStream = request.IsEnabled,
                    FontFileUri = request.Label,
                    FontStoreType = (FontStoreType)request.Options
                };
                args.SetSourceFontFileName(request.FileName);
                args.SetSourceFontStream(request.InputStream);
                WrappedCallback.OnFontResourceReady(args);
                request.OutputStream = args.DestFontStream;
                request.IsEnabled = args.DisposeStream;
                request.Label = args.FontFileUri;
                // Copying every field back after the call lets the wrapped handler replace the
                // output stream, the dispose flag, the URI or the store type, and the converter
                // sees those choices.
                request.Options = (FontStoreTypeCode)args.FontStoreType;
            }

            public string DecodeWithEncoding(byte[] data, string suggestedFileName)
            {
                return WrappedCallback.OnSvgDocumentReady(data, suggestedFileName);
            }
        }
    }
}
