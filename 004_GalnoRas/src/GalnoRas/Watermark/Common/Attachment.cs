using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Options;

namespace GalnoRas.Watermark.Common
{
    /// <summary>
    /// Represents a base class for attachments.
    /// </summary>
    [ComVisible(false)]
    public abstract class Attachment
    {
        /// <summary>
        /// Each field is filled on first use and then reused. Nothing in this class clears them, so
        /// later changes to Content do not refresh the cached info or focus settings.
        /// </summary>
        private IDocumentInfo documentInfo;
        private FocusSettings focusSettings;

        /// <summary>
        /// Gets or sets the byte array of an attachment.
        /// </summary>
        public abstract byte[] Content { get; set; }

        /// <summary>
        /// Gets the information about attachment by reading the document header only (a fast operation without loading the whole document).
        /// </summary>
        /// <returns>Base class for all document information classes.</returns>
        public IDocumentInfo GetDocumentInfo()
        {
            return EnsureDocumentInfo();
        }

        internal IDocumentInfo EnsureDocumentInfo()
        {
            if (documentInfo != null)
            {
                return documentInfo;
            }

            // Cached before the stream is read. Null or empty content therefore keeps Empty, and a
            // load that throws leaves Empty, which later calls return without trying again.
            documentInfo = DocumentInfo3.Empty;
            using (Stream stream = OpenContentStream())
            {
                if (stream == null || stream.Length <= 0)
                {
                    return documentInfo;
                }

                var container = new WatermarkLoader2();
                using (var content = container.LoadContent(stream, new LoadOptions(), new WatermarkerSettings()))
                {
                    documentInfo = content.GetDocumentInfo();
                }
            }
            return documentInfo;
        }

        internal FocusSettings EnsureContent()
        {
            if (focusSettings != null)
            {
                return focusSettings;
            }

            // Same pattern as EnsureDocumentInfo: Default is kept for null or empty content and
            // after a load that throws.
            focusSettings = FocusSettings.Default;
            using (Stream stream = OpenContentStream())
            {
                if (stream == null || stream.Length <= 0)
                {
                    return focusSettings;
                }

                focusSettings = GalnoRas.Watermark.Contents.Content.LoadDocument(stream);
            }
            return focusSettings;
        }

        /// <summary>
        /// Creates a Watermarker object for watermarking of attachment.
        /// </summary>
        /// <returns>Watermarker instance.</returns>
        public Watermarker CreateWatermarker()
        {
            return CreateWatermarker(loadOptions: new LoadOptions(), watermarkerSettings: new WatermarkerSettings());
        }

        /// <summary>
        /// Creates a Watermarker object for watermarking of attachment.
        /// </summary>
        /// <param name="loadOptions">The document loading options.</param>
        /// <returns>Watermarker instance.</returns>
        public Watermarker CreateWatermarker(LoadOptions loadOptions)
        {
            return CreateWatermarker(loadOptions: loadOptions, watermarkerSettings: new WatermarkerSettings());
        }

        /// <summary>
        /// Creates a Watermarker object for watermarking of attachment.
        /// </summary>
        /// <param name="loadOptions">The document loading options.</param>
        /// <param name="watermarkerSettings">The watermarker settings.</param>
        /// <returns>Watermarker instance.</returns>
        public Watermarker CreateWatermarker(LoadOptions loadOptions, WatermarkerSettings watermarkerSettings)
        {
            var watermarker = new Watermarker(OpenContentStream(), loadOptions, watermarkerSettings);

            // Hooks the content's change handler so that after a save the watermarked bytes are
            // copied back into this attachment's Content.
            UpdateContentOnSave(watermarker.GetContent<GalnoRas.Watermark.Contents.Content>());

            return watermarker;
        }

        internal virtual Stream OpenContentStream()
        {
            byte[] content = Content;
            // Null content gives a null stream, which EnsureDocumentInfo and EnsureContent treat
            // like an empty one.
            if (content == null)
            {
                return null;
            }

            // A fresh copy is made on every call, so writes through the returned stream never
            // touch the Content array. The stream is rewound so readers start at the first byte.
            var stream = new MemoryStream(content.Length);
            stream.Write(content, 0, content.Length);
            stream.Position = 0;
            return stream;
        }

        internal virtual void SetContentFromStream(Stream content)
        {
            Content = StreamSlice.ReadAllBytes(content);
        }

        private void UpdateContentOnSave(GalnoRas.Watermark.Contents.Content content)
        {
            // Delegate combination keeps any handler already set and appends OnAfterSave rather
            // than replacing it.
            content.SetChangedHandler(content.GetChangedHandler() + OnAfterSave);
            // Puts the source base stream among the content's disposables, which ties its lifetime
            // to the content rather than to this attachment.
            content.AddDisposable(content.GetSource().GetBaseStream());
        }

        private void OnAfterSave(object sender, System.EventArgs args)
        {
            var content = (GalnoRas.Watermark.Contents.Content) sender;
            // The position is saved and restored around the full read, so the content's stream is
            // left where the save put it.
            var positionBeforeSave = content.GetSource().GetBaseStream().Position;
            content.GetSource().SeekToStart();
            this.SetContentFromStream(content.GetSource().GetBaseStream());
            content.GetSource().GetBaseStream().Position = positionBeforeSave;
        }
    }
}
