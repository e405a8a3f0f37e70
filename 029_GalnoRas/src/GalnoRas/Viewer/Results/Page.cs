using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// View page with attributes.
    /// </summary>
    [Serializable]
    public class Page
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Page"/> class.
        /// </summary>
        public Page()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Page"/> class.
        /// </summary>
        /// <param name="number">Page number, starting from 1.</param>
        /// <param name="visible">Visibility.</param>
        public Page(int number, bool visible)
        {
            // Page numbers start at 1, so zero and negative numbers are rejected.
            if (number <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "number"); 
            }

            Number = number;
            Visible = visible;
            // Lines starts as an empty list so text can be added and ToString can count it. Width
            // and Height stay 0 in this overload.
            Lines = new List<Line>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Page"/> class.
        /// </summary>
        /// <param name="number">Page number, starting from 1.</param>
        /// <param name="name">Page name.</param>
        /// <param name="visible">Visibility.</param>
        public Page(int number, string name, bool visible)
        {
            if (number <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "number"); 
            }

            Number = number;
            // Name is not validated. A null or empty name is allowed, and ToString then leaves it
            // out.
            Name = name;
            Visible = visible;
            Lines = new List<Line>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Page"/> class.
        /// </summary>
        /// <param name="number">Page number, starting from 1.</param>
        /// <param name="visible">Visibility.</param>
        /// <param name="width">Page width.</param>
        /// <param name="height">Page height.</param>
        public Page(int number, bool visible, int width, int height)
        {
            if (number <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "number"); 
            }
            // Page size must be strictly positive here, unlike text elements, which allow zero
            // size.
            if (width <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "width");
            }
            if (height <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "height");
            }

            Number = number;
            Visible = visible;
            Width = width;
            Height = height;
            // This overload has no lines argument, so it starts with an empty list.
            Lines = new List<Line>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Page"/> class.
        /// </summary>
        /// <param name="number">Page number, starting from 1.</param>
        /// <param name="name">Page name.</param>
        /// <param name="visible">Visibility.</param>
        /// <param name="width">Page width.</param>
        /// <param name="height">Page height.</param>
        public Page(int number, string name, bool visible, int width, int height)
        {
            if (number <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "number"); 
            }
            if (width <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "width");
            }
            if (height <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "height");
            }

            Number = number;
            Name = name;
            Visible = visible;
            Width = width;
            Height = height;
            Lines = new List<Line>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Page"/> class.
        /// </summary>
        /// <param name="number">Page number, starting from 1.</param>
        /// <param name="visible">Visibility.</param>
        /// <param name="width">Page width.</param>
        /// <param name="height">Page height.</param>
        /// <param name="lines">Text lines.</param>
        public Page(int number, bool visible, int width, int height, List<Line> lines)
        {
            if (number <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "number"); 
            }
            if (width <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "width");
            }
            if (height <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "height");
            }
            // A caller-supplied list must not be null but may be empty. It is stored by reference,
            // so later changes show through Lines.
            if (lines == null) { 
                throw new ArgumentNullException("lines"); 
            }

            Number = number;
            Visible = visible;
            Width = width;
            Height = height;
            Lines = lines;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Page"/> class.
        /// </summary>
        /// <param name="number">Page number, starting from 1.</param>
        /// <param name="name">Page name.</param>
        /// <param name="visible">Visibility.</param>
        /// <param name="width">Page width.</param>
        /// <param name="height">Page height.</param>
        /// <param name="lines">Text lines.</param>
        public Page(int number, string name, bool visible, int width, int height, List<Line> lines)
        {
            // The checks run in order number, width, height, lines, so the exception names the
            // first invalid argument.
            if (number <= 0) {
                throw new ArgumentException(ErrorMessages.GetTitle(), "number"); 
            }
            if (width <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "width");
            }
            if (height <= 0) { 
                throw new ArgumentException(ErrorMessages.GetTitle(), "height");
            }
            if (lines == null) { 
                throw new ArgumentNullException("lines"); 
            }

            Number = number;
            Name = name;
            Visible = visible;
            Width = width;
            Height = height;
            // The caller's list is used as is, not copied.
            Lines = lines;
        }

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether page is visible.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the width of the page.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the page.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets page name. For example sheet name in Excel file.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the text lines extracted from the page with their coordinates and size.
        /// </summary>
        public List<Line> Lines { get; set; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Visibility prints as the word visible or hidden.
            var visible = Visible ? "visible" : "hidden";

            // The name part appears only when Name has text, e.g. "Number: 2, Name: 'Sheet1',
            // Visibility: 'visible', Width: 800, Height: 600, Lines: '0'".
            return !string.IsNullOrEmpty(Name) 
                ? $"Number: {Number}, Name: '{Name}', Visibility: '{visible}', Width: {Width}, Height: {Height}, Lines: '{Lines?.Count ?? 0}'" 
                : $"Number: {Number}, Visibility: '{visible}', Width: {Width}, Height: {Height}, Lines: '{Lines?.Count ?? 0}'";
        }
    }
}
