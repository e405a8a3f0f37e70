/*
 * Describes one page of a viewed document: its positive page number, an optional name, its
 * visibility, its pixel size and its recognized text lines. Six constructors cover combinations of
 * an optional name, an optional size and an optional line list. Every constructor requires a
 * positive number, the sized ones require a positive width and height, and those without a lines
 * argument start with an empty list, so Lines is non-null after construction. The setters do no
 * checks, so these rules hold only until a caller assigns a property directly.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public class Page
    {
        private int number;
        private bool visible;
        private int width;
        private int height;
        private string name;
        private List<Line> lines;

        /// <summary>
        /// Without dimensions, Width and Height keep their default of 0, which ToString prints as
        /// 0x0px, and Name stays null.
        /// </summary>
        public Page(int number, bool visible)
        {
            if (number <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "number");
            }
            this.Number = number;
            this.Visible = visible;
            this.Lines = new List<Line>();
        }

        /// <summary>
        /// The name is not validated: a null or empty name is allowed and makes ToString use its
        /// unnamed format.
        /// </summary>
        public Page(int number, string name, bool visible)
        {
            if (number <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "number");
            }
            this.Number = number;
            this.Name = name;
            this.Visible = visible;
            this.Lines = new List<Line>();
        }

        /// <summary>
        /// The width and height are checked after the number, so a call with both a bad number and
        /// a bad size reports the number.
        /// </summary>
        public Page(int number, bool visible, int width, int height)
        {
            if (number <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "number");
            }
            if (width <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "width");
            }
            if (height <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "height");
            }
            this.Number = number;
            this.Visible = visible;
            this.Width = width;
            this.Height = height;
            this.Lines = new List<Line>();
        }

        public Page(int number, string name, bool visible, int width, int height)
        {
            if (number <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "number");
            }
            if (width <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "width");
            }
            if (height <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "height");
            }
            this.Number = number;
            this.Name = name;
            this.Visible = visible;
            this.Width = width;
            this.Height = height;
            this.Lines = new List<Line>();
        }

        /// <summary>
        /// The supplied list is kept by reference, so lines the caller adds to it later also appear
        /// on this page. Only null is rejected; an empty list is accepted.
        /// </summary>
        public Page(int number, bool visible, int width, int height, List<Line> lines)
        {
            if (number <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "number");
            }
            if (width <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "width");
            }
            if (height <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "height");
            }
            if (lines == null)
            {
                throw new ArgumentNullException(nameof(lines));
            }
            this.Number = number;
            this.Visible = visible;
            this.Width = width;
            this.Height = height;
            this.Lines = lines;
        }

        /// <summary>
        /// The fullest form, combining the checks of the sized constructors with the null check on
        /// lines.
        /// </summary>
        public Page(int number, string name, bool visible, int width, int height, List<Line> lines)
        {
            if (number <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "number");
            }
            if (width <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "width");
            }
            if (height <= 0)
            {
                throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "height");
            }
            if (lines == null)
            {
                throw new ArgumentNullException(nameof(lines));
            }
            this.Number = number;
            this.Name = name;
            this.Visible = visible;
            this.Width = width;
            this.Height = height;
            this.Lines = lines;
        }

        public int Number
        {
            get
            {
                return this.number;
            }
            set
            {
                this.number = value;
            }
        }

        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                this.visible = value;
            }
        }

        public int Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        public int Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Together with Line.Words this forms the text hierarchy: a page holds lines, and each
        /// line holds words.
        /// </summary>
        public List<Line> Lines
        {
            get
            {
                return this.lines;
            }
            set
            {
                this.lines = value;
            }
        }

        /// <summary>
        /// Picks the format by whether Name is null or empty. Example: page 3, visible, 800x600,
        /// two lines and no name gives "Page 3 (visible) 800x600px with 2 line(s)."; with the name
        /// "Cover" it gives "Page 3 Cover (visible) 800x600px with 2 line(s)."
        /// </summary>
        public override string ToString()
        {
            string visibility = this.Visible ? "visible" : "hidden";
            if (string.IsNullOrEmpty(this.Name))
            {
                return string.Format("Page {0} ({1}) {2}x{3}px with {4} line(s).", new object[] { this.Number, visibility, this.Width, this.Height, this.Lines.Count });
            }
            return string.Format("Page {0} {1} ({2}) {3}x{4}px with {5} line(s).", new object[] { this.Number, this.Name, visibility, this.Width, this.Height, this.Lines.Count });
        }
    }
}
