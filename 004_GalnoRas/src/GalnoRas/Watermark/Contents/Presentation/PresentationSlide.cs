/*
 * Wraps presentation slides, their slide background image fill, and images embedded in the
 * presentation so they can be watermarked. Each PresentationSlide links itself at construction to
 * master and layout wrappers looked up through the owning PresentationContent, and creates its own
 * notes wrapper. PresentationSlideCollection builds one slide wrapper per Aspose slide, in
 * enumeration order. PresentationWatermarkableImage reads and replaces raw image bytes through a
 * held IPPImage. It refuses both operations while that reference is null.
 */
using GalnoRas.Watermark.Common;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Slides;
using Path = System.IO.Path;

namespace GalnoRas.Watermark.Contents.Presentation
{
    #region Сlasses

    /// <summary>
    /// Slide wrapper whose master, layout and notes wrappers are fixed once in the constructor; the
    /// private setters are only called from there in this class.
    /// </summary>
    [ComVisible(false)]
    public class PresentationSlide : PresentationBaseSlide
    {

        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PresentationLayoutSlide layoutSlide;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PresentationMasterSlide masterSlide;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PresentationNotesSlide notesSlide;

        #endregion

        #region Construction

        internal PresentationSlide(PresentationContent owner, WatermarkStrategyRegistry<ContentPart2> scope, Aspose.Slides.ISlide content)
            : base(owner, scope, content)
        {
            // A slide without a layout keeps both MasterSlide and LayoutSlide null. The master is
            // taken from the layout's master, and both are resolved through the owner's
            // collections rather than being constructed here.
            if (content.LayoutSlide != null)
            {
                MasterSlide = owner.MasterSlides.ResolveElement(content.LayoutSlide.MasterSlide);
                // For presentations loaded from the Ppt source format only the master is resolved,
                // so LayoutSlide stays null even when the slide has a layout.
                if (owner.GetPresentation().SourceFormat != Aspose.Slides.SourceFormat.Ppt)
                {
                    LayoutSlide = owner.LayoutSlides.ResolveElement(content.LayoutSlide);
                }
            }
            // Unlike master and layout, the notes wrapper is created directly, one per slide that
            // has notes; NotesSlide stays null for slides without notes.
            if (content.NotesSlideManager.NotesSlide != null)
                NotesSlide = new PresentationNotesSlide(owner, scope, content.NotesSlideManager.NotesSlide);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the slide number.
        /// </summary>
        /// <returns>
        /// The slide number.
        /// </returns>
        internal override int? GetPageLimit() => ((Aspose.Slides.ISlide)GetBaseSlide()).SlideNumber;

        /// <summary>
        /// Gets the slide's layout slide.
        /// </summary>
        /// <value>
        /// The slide's layout slide.
        /// </value>
        public PresentationLayoutSlide LayoutSlide { get { return layoutSlide; } private set { layoutSlide = value; } }

        /// <summary>
        /// Gets the slide's master slide.
        /// </summary>
        /// <value>
        /// The slide's master slide.
        /// </value>
        public PresentationMasterSlide MasterSlide { get { return masterSlide; } private set { masterSlide = value; } }

        /// <summary>
        /// Gets the slide's notes slide.
        /// </summary>
        /// <value>
        /// The slide's notes slide.
        /// </value>
        public PresentationNotesSlide NotesSlide { get { return notesSlide; } private set { notesSlide = value; } }

        #endregion
    }

    /// <summary>
    /// Read-only list filled once in the constructor, passing the same owner and scope to every
    /// slide wrapper.
    /// </summary>
    [ComVisible(false)]
    public class PresentationSlideCollection : GalnoRas.Watermark.Common.ReadOnlyListBase<PresentationSlide>
    {
        #region Construction

        internal PresentationSlideCollection(PresentationContent owner, Aspose.Slides.ISlideCollection slideCollection, WatermarkStrategyRegistry<ContentPart2> scope)
        {
            foreach (var content in slideCollection)
                GetItems().Add(new PresentationSlide(owner, scope, content));
        }

        #endregion
    }

    /// <summary>
    /// Image fill for a slide background; only the BackgroundImage setter differs from the base
    /// fill format.
    /// </summary>
    [ComVisible(false)]
    public class PresentationSlideImageFillFormat : PresentationImageFillFormat
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Slides.IBackground background;

        #endregion

        #region Construction

        internal PresentationSlideImageFillFormat(Aspose.Slides.IBackground background, PresentationContent content)
            : base(background.FillFormat, content)
        { this.background = background; }

        #endregion

        #region Properties

        public override PresentationWatermarkableImage BackgroundImage
        {
            get { return base.BackgroundImage; }
            // The background type is switched to OwnBackground before the base setter writes the
            // image, so the image is applied to the slide's own background fill.
            set
            {
                background.Type = Aspose.Slides.BackgroundType.OwnBackground;
                base.BackgroundImage = value;
            }
        }

        #endregion
    }

    [ComVisible(false)]
    public class PresentationWatermarkableImage : GalnoRas.Watermark.Contents.Image.WatermarkableImage
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Slides.IPPImage ppImage;

        /// <summary>
        /// Cached image bytes, returned by GetCachedBytes and written only through SetCachedBytes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] minicad;

        #endregion

        #region Construction

        internal PresentationWatermarkableImage(PresentationContent owner, Aspose.Slides.IPPImage ppImage)
            : base(owner) { this.ppImage = ppImage; }

        #endregion

        #region Properties

        internal Aspose.Slides.IPPImage GetSlideImage() { return ppImage; }

        /// <summary>
        /// Attaching a non-null image clears the byte cache; setting null leaves the cache as it
        /// was but makes ReadBytes and WriteBytes throw.
        /// </summary>
        internal void SetSlideImage(Aspose.Slides.IPPImage value) { ppImage = value; if (ppImage != null) SetCachedBytes(null); }

        internal byte[] GetCachedBytes() { return minicad; }

        private void SetCachedBytes(byte[] value) { minicad = value; }

        #endregion

        #region Methods

        /// <summary>
        /// Guarded by ThrowIfDetached, so a detached wrapper raises DetachedImageException instead
        /// of dereferencing a null image.
        /// </summary>
        internal override void WriteBytes(byte[] rawImageData)
        {
            ThrowIfDetached();
            ppImage.ReplaceImage(rawImageData);
        }

        internal override byte[] ReadBytes()
        {
            ThrowIfDetached();
            return ppImage.BinaryData;
        }

        /// <summary>
        /// Logs the exception through the settings when GetSettings returns any, then throws it
        /// either way; null settings only skip the log.
        /// </summary>
        private void ThrowIfDetached()
        {
            if (ppImage == null)
            {
                var exception = new GalnoRas.Watermark.Exceptions.DetachedImageException();
                var settings = GetSettings();
                if (settings != null) settings.LogError(exception, "No presentation image references this image.", Array.Empty<object>());
                throw exception;
            }
        }

        #endregion
    }

    #endregion
}
