using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents page of the document.
    /// </summary>
    public sealed class DocumentPage
    {
        private readonly List<TextArea> textAreas;
        private readonly ReadOnlyCollection<TextArea> textAreasReadOnly;
        private readonly List<ImageArea> imageAreas;
        private readonly ReadOnlyCollection<ImageArea> imageAreasReadOnly;
        private int index;
        private double width;
        private double height;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPage"/> class with the specified index and size.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public DocumentPage(int index, double width, double height)
        {
            this.setIndex(index);
            this.setWidth(width);
            this.setHeight(height);

            this.textAreas = new List<TextArea>();
            this.textAreasReadOnly = new ReadOnlyCollection<TextArea>(this.textAreas);

            this.imageAreas = new List<ImageArea>();
            this.imageAreasReadOnly = new ReadOnlyCollection<ImageArea>(this.imageAreas);
        }

        /// <summary>
        /// Gets the index of this page in the document.
        /// </summary>
        /// <value>
        /// The index of this page in the document.
        /// </value>
        public int Index
        {
            get { return this.index; }
        }

        private void setIndex(int value)
        {
            this.index = value;
        }

        /// <summary>
        /// Gets the page width in document units.
        /// </summary>
        /// <value>
        /// The page width in document units.
        /// </value>
        public double Width
        {
            get { return this.width; }
        }

        private void setWidth(double value)
        {
            this.width = value;
        }

        /// <summary>
        /// Gets the page height in document units.
        /// </summary>
        /// <value>
        /// The page height in document units.
        /// </value>
        public double Height
        {
            get { return this.height; }
        }

        private void setHeight(double value)
        {
            this.height = value;
        }

        /// <summary>
        /// Gets all text areas on this page.
        /// </summary>
        /// <value>
        /// All text areas on this page.
        /// </value>
        public IList<TextArea> TextAreas
        {
            get { return this.textAreasReadOnly; }
        }

        /// <summary>
        /// Gets all image areas on this page.
        /// </summary>
        /// <value>
        /// All image areas on this page.
        /// </value>
        public IList<ImageArea> ImageAreas
        {
            get { return this.imageAreasReadOnly; }
        }

        internal void add(TextArea textArea)
        {
            if (textArea != null)
            {
                this.textAreas.Add(textArea);
                textArea.SetPage(this);
            }
        }

        internal void add(IList<TextArea> textAreas)
        {
            this.textAreas.AddRange(textAreas);
            foreach (var textArea in textAreas)
            {
                textArea.SetPage(this);
            }
        }

        internal void add(ImageArea imageArea)
        {
            if (imageArea != null)
            {
                this.imageAreas.Add(imageArea);
                imageArea.setPage(this);
            }
        }

        internal void add(IList<ImageArea> imageAreas)
        {
            this.imageAreas.AddRange(imageAreas);
            foreach (var imageArea in imageAreas)
            {
                imageArea.setPage(this);
            }
        }

        internal void remove(TextArea textArea)
        {
            if (textArea != null)
            {
                this.textAreas.Remove(textArea);
                textArea.SetPage(null);
            }
        }

        internal void remove(ImageArea imageArea)
        {
            if (imageArea != null)
            {
                this.imageAreas.Remove(imageArea);
                imageArea.setPage(null);
            }
        }
    }
}
