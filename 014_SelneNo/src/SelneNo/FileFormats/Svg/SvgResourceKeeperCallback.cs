using System.Drawing;
using System.Text;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Svg
{
    /// <summary>
    /// Callback class for external resource storing
    /// </summary>
    public class SvgResourceKeeperCallback : ISvgResourceKeeperCallback
    {
        /// <summary>
        /// Occurs when an external image is ready to be stored.
        /// </summary>
        /// <param name="imageData">Image binary data stream.</param>
        /// <param name="imageType">Image type.</param>
        /// <param name="suggestedFileName">Suggested file name that can be used to store image as a separate file.</param>
        /// <param name="useEmbeddedImage">The flag that indicates if image should be embedded as data stream.</param>
        /// <returns>
        /// File name of the stored image resource. The file name can be relative path file system according to the result file, or URL address.
        /// </returns>
        public virtual string OnImageResourceReady(
            byte[] imageData, 
            SvgImageType imageType, 
            string suggestedFileName, 
            ref bool useEmbeddedImage)
        {
            // The picture is always embedded, so nothing is written under suggestedFileName.
            useEmbeddedImage = true;
            return suggestedFileName;
        }

        /// <summary>
        /// Occurs when font resource is ready to be stored.
        /// </summary>
        /// <param name="args">Font storing arguments.</param>
        public virtual void OnFontResourceReady(FontStoringArgs args)
        {
            // None leaves the font out of the output.
            args.FontStoreType = FontStoreType.None;
        }

        /// <summary>
        /// Occurs when an SVG document is ready to be stored.
        /// </summary>
        /// <param name="htmlData">HTML Data stream.</param>
        /// <param name="suggestedFileName">Suggested file name.</param>
        /// <returns>
        /// File name of the stored HTML resource. The file name can be relative path file system according to the result file, or URL address.
        /// If an empty string returned, SVG document will be embedded into the target markup.
        /// </returns>
        public virtual string OnSvgDocumentReady(byte[] htmlData, string suggestedFileName)
        {
            // This returns the document's UTF-8 text, not a file name.
            return Encoding.UTF8.GetString(htmlData);
        }

        internal static IContentDecoder CreateAdapter(ISvgResourceKeeperCallback callback)
        {
            return new CallbackAdapter(callback);
        }

        internal sealed class CallbackAdapter : IContentDecoder
        {
            /// <summary>
            /// callback must not be null, because every event calls through it.
            /// </summary>
            internal CallbackAdapter(ISvgResourceKeeperCallback callback)
            {
                Callback = callback;
            }

            /// <summary>
            /// Newtonsoft.Json serializes this despite the private setter.
            /// </summary>
            [JsonProperty]
            internal ISvgResourceKeeperCallback Callback { get; private set; }

            public string Decode(byte[] imageData, EncodingKind imageType, string suggestedFileName, ref bool useEmbeddedImage)
            {
                // The cast keeps the numeric value, so EncodingKind and SvgImageType must line up
                // member for member.
                return Callback.OnImageResourceReady(imageData, (SvgImageType)imageType, suggestedFileName, ref useEmbeddedImage);
            }

            public void Register(ImageOptions2 args)
            {
                // The enum casts here and on the way back keep the numeric value, so FontStoreType
                // and EmbedKind must share their numbering.
                FontStoringArgs fontArgs = new FontStoringArgs
                {
                    DestFontStream = args.OutputStream,
                    DisposeStream = args.IsEnabled,
                    FontFileUri = args.Tag,
                    FontStoreType = (FontStoreType)args.Options
                };
                fontArgs.SetSourceFontFileName(args.Title);
                fontArgs.SetSourceFontStream(args.InputStream);
                FontStoringArgs tmp = fontArgs;
                Callback.OnFontResourceReady(tmp);
                // Copy back whatever the handler changed, since it only sees fontArgs; without
                // this its stream, dispose flag, URI and store type would be lost.
                args.OutputStream = tmp.DestFontStream;
                args.IsEnabled = tmp.DisposeStream;
                args.Tag = tmp.FontFileUri;
                args.Options = (EmbedKind)tmp.FontStoreType;
            }

            public string Encode(byte[] htmlData, string suggestedFileName)
            {
                return Callback.OnSvgDocumentReady(htmlData, suggestedFileName);
            }
        }
    }
}
