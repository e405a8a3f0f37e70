namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a document page definition.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class DocumentPage
    {
        #region Fields

        /// <summary>
        /// Instance of list of text areas
        /// </summary>
        private readonly List<TextArea> textAreas;

        /// <summary>
        /// Instance of read only collection of <see cref="TextArea"/>
        /// </summary>
        private readonly ReadOnlyCollection<TextArea> readOnlyTextAreas;

        /// <summary>
        /// Instance of list of image areas
        /// </summary>
        private readonly List<ImageArea> imageAreas;

        /// <summary>
        /// Instance of read only collection of <see cref="ImageArea"/>
        /// </summary>
        private readonly ReadOnlyCollection<ImageArea> readOnlyImageAreas;

        /// <summary>
        /// Gets or sets page index.
        /// </summary>
        private int index;

        /// <summary>
        /// Gets or sets Page width.
        /// </summary>
        private double width;

        /// <summary>
        /// Gets or sets Page height.
        /// </summary>
        private double height;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPage"/> class.
        /// </summary>
        /// <param name="index">Index of the page.</param>
        /// <param name="width">Width of the page.</param>
        /// <param name="height">Height of the page.</param>
        public DocumentPage(int index, double width, double height)
        {
            // The size setters run before the area lists exist; nothing here reads the lists, so
            // this order has no effect on them.
            this.SetIndex(index);
            this.SetWidth(width);
            this.SetHeight(height);

            // Each read-only wrapper is a live view over its list, so areas added later through
            // the internal methods show up in TextAreas and ImageAreas without rebuilding the
            // wrapper.
            this.textAreas = new List<TextArea>();
            this.readOnlyTextAreas = new ReadOnlyCollection<TextArea>(this.textAreas);

            this.imageAreas = new List<ImageArea>();
            this.readOnlyImageAreas = new ReadOnlyCollection<ImageArea>(this.imageAreas);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets Page index.
        /// </summary>
        public int Index => index;

        /// <summary>
        /// Sets page index.
        /// </summary>
        /// <param name="value">Index of the page.</param>        
        private void SetIndex(int value)
        {
            index = value;
        }

        /// <summary>
        /// Gets Page width.
        /// </summary>
        public double Width => width;

        /// <summary>
        /// Sets page width.
        /// </summary>
        /// <param name="value">Width of the page.</param>        
        private void SetWidth(double value)
        {
            width = value;
        }

        /// <summary>
        /// Gets Page height.
        /// </summary>
        public double Height => height;

        /// <summary>
        /// Sets page height.
        /// </summary>
        /// <param name="value">Height of the page.</param>        
        private void SetHeight(double value)
        {
            height = value;
        }

        /// <summary>
        /// Gets list of text areas.
        /// </summary>
        public IList<TextArea> TextAreas => readOnlyTextAreas;

        /// <summary>
        /// Gets list of image areas.
        /// </summary>
        public IList<ImageArea> ImageAreas => readOnlyImageAreas;

        #endregion

        #region Public Methods And Operators

        /// <summary>
        /// Add text area into the document
        /// </summary>
        /// <param name="textArea">The text area.</param>
        internal void AddTextArea(TextArea textArea)
        {
            // A null area is ignored rather than rejected, so callers may pass the result of a
            // lookup that found nothing.
            if (textArea == null)
            {
                return;
            }

            // Adding the same area twice stores it twice; there is no duplicate check here.
            this.textAreas.Add(textArea);
            // The back-reference is set after the add, so the area always points to the page whose
            // list holds it.
            textArea.SetPage(this);
        }

        /// <summary>
        /// Add text areas into the document
        /// </summary>
        /// <param name="textAreas">The text Area.</param>
        internal void AddTextAreas(IList<TextArea> textAreas)
        {
            // Unlike AddTextArea, a null list throws here, and null entries are added to the list
            // before SetPage is reached on them.
            this.textAreas.AddRange(textAreas);
            foreach (TextArea textArea in textAreas)
            {
                textArea.SetPage(this);
            }
        }

        /// <summary>
        /// Add image area into the document
        /// </summary>
        /// <param name="imageArea">The image area.</param>
        internal void AddImageArea(ImageArea imageArea)
        {
            if (imageArea == null)
            {
                return;
            }

            this.imageAreas.Add(imageArea);
            imageArea.SetPage(this);
        }

        /// <summary>
        /// Add image areas into the document
        /// </summary>
        /// <param name="imageAreas">The image Area.</param>
        internal void AddImageAreas(IList<ImageArea> imageAreas)
        {
            // Same rules as AddTextAreas: a null list throws, and a null entry fails in the loop
            // after the whole range is already stored.
            this.imageAreas.AddRange(imageAreas);
            foreach (ImageArea imageArea in imageAreas)
            {
                imageArea.SetPage(this);
            }
        }

        /// <summary>
        /// Remove text area from the document.
        /// </summary>
        /// <param name="textArea">The text area.</param>
        internal void RemoveTextArea(TextArea textArea)
        {
            if (textArea == null)
            {
                return;
            }

            // Remove takes only the first matching entry, so an area added twice stays once in the
            // list while its page is already cleared.
            this.textAreas.Remove(textArea);
            textArea.SetPage(null);
        }

        /// <summary>
        /// Remove image area from the document.
        /// </summary>
        /// <param name="imageArea">The image area.</param>
        internal void RemoveImageArea(ImageArea imageArea)
        {
            if (imageArea == null)
            {
                return;
            }

            // The page reference is cleared even if the area was not in this page's list.
            this.imageAreas.Remove(imageArea);
            imageArea.SetPage(null);
        }

        #endregion
    }
}
