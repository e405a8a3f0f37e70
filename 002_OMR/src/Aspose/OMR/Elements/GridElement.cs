#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Text;

#endregion

namespace Aspose.OMR.Elements
{
    /// <summary>
    /// Represents an element for grids consisting of uniformly spaced rows and columns.
    /// Element cells are applied to the grid in a grid pattern, where each section is
    /// divided by empty space on the form into a series of cells.
    /// </summary>
    public class GridElement : OmrElement
    {
        #region Fields

        private readonly IList<GridSection> sections = new List<GridSection>();
        
        #endregion

        #region Public Members

        /// <summary>
        /// Initializes a new instance of the GridElement class with the specified 
        /// name, position and size.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="position"></param>
        /// <param name="size"></param>
        public GridElement(string name, PointF position, SizeF size) :
            base(name, position, size)
        {
            // Adds the sections section and starts with one section, so the grid is never empty.
            this.AddMainProperty(Constants.SectionsSection, Constants.NameProp);
            this.Sections.Add(new GridSection());
        }

        /// <summary>
        /// Represents the columns or rows composing this grid. Allows individual
        /// adjustment of the spaces located before and after specific cells.
        /// </summary>
        public IList<GridSection> Sections
        {
            get { return this.sections; }
        }
        
        /// <summary>
        /// Sets the number of sections in this grid.
        /// </summary>
        /// <param name="count">New number of sections.</param>
        /// <exception cref="ArgumentOutOfRangeException">The specified
        /// parameter is zero or a negative number.</exception>
        public void SetSectionsCount(int count)
        {
            // Sections are added or removed only at the end, so existing sections keep their
            // spacing.
            if(count <= 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            var diff = count - this.sections.Count;

            if(diff > 0)
            {
                for(int i = 0; i < diff; i++)
                {
                    this.sections.Add(new GridSection());
                }
            }
            else if(diff < 0)
            {
                for(int i = 0; i < -diff; i++)
                {
                    this.sections.RemoveAt(this.sections.Count - 1);
                }
            }
        }

        /// <summary>
        /// Extracts data from the specified image using this element
        /// and the specified optional configuration.
        /// </summary>
        /// <param name="image">The image to process.</param>
        /// <param name="config"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">The specified parameter
        /// is a null reference.</exception>
        public override string ExtractData(OmrImage image, OmrConfig config)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            // The element's own Configuration overrides the argument; only if both are null does
            // this throw.
            config = this.Configuration ?? config;

            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            var area = new RectangleF(Position, Size);

            // Element area lies outside of the image.
            if (area.Top < 0 || area.Left < 0 ||
                area.Right > image.Width || area.Bottom > image.Height)
            {
                // An area even partly outside the image yields an empty string rather than an
                // error.
                return string.Empty;
            }

            var spacedAreas = new ISpacedArea[this.Sections.Count];
            for (int i = 0; i < this.Sections.Count; i++)
                spacedAreas[i] = this.Sections[i];

            // Get sections (image's areas where cells reside).

            var sections = OmrEngine.GetSpacedSubAreas(area, spacedAreas, !this.IsHorizontal);
            
            // Convert cell space info into spaces between cells.

            var spacedCells = new ISpacedArea[this.Cells.Count];
            for (int i = 0; i < this.Cells.Count; i++)
                spacedCells[i] = this.Cells[i];

            // Process sections, get cells, calculate and append strings.

            var sb = new StringBuilder(sections.Length);
            // Each section adds exactly one cell value or nothing, so the output does not hold one
            // character per section when values are empty or longer than one character.
            foreach (var section in sections)
            {
                var cells = OmrEngine.GetSpacedSubAreas(section, spacedCells, this.IsHorizontal);

                double max = -1;
                int count = -1;

                for (int i = 0; i < cells.Length; i++)
                {
                    var cell = cells[i];

                    var ratio = image.MeasureWhiteSpace(cell, !config.TrimWhitePixels);
                    if (ratio > max)
                    {
                        max = ratio;
                        count = i;
                    }
                }

                var s = string.Empty;
                if (max > config.FillThreshold)
                {
                    s = this.Cells[count].Value;
                }

                sb.Append(s);
            }

            return sb.ToString();
        }

        #endregion

        #region Internal Methods

        internal override void FillChildProperties(
            ElementProperty property, IList<StringDictionary> children)
        {
            // Fill general and element properties.
            base.FillChildProperties(property, children);

            // Indices may come in any order but must be unique and cover 0 to count-1; a gap
            // throws.
            if (property.Section() == Constants.SectionsSection)
            {        
                // Fill sections properties.

                int index;
                var sorted = new Dictionary<int, GridSection>(children.Count);

                foreach (var entry in children)
                {
                    var indexStr = entry[Constants.PropKey];
                    var beforeStr = (string)entry[Constants.SectionSpaceBefore];
                    var afterStr = (string)entry[Constants.SectionSpaceAfter];

                    if (!int.TryParse(indexStr, NumberStyles.Integer, 
                        CultureInfo.InvariantCulture, out index))
                    {
                        throw new FormatException(Constants.InvalidFile);
                    }

                    // A missing space value means 0; saving leaves out zero spaces, so they
                    // round-trip.
                    float before = 0f;
                    if (!string.IsNullOrEmpty(beforeStr))
                    {
                        if (!float.TryParse(beforeStr, NumberStyles.AllowDecimalPoint, 
                            CultureInfo.InvariantCulture, out before))
                        {
                            throw new FormatException(Constants.InvalidFile);
                        }
                    }

                    float after = 0f;
                    if (!string.IsNullOrEmpty(afterStr))
                    {
                        if (!float.TryParse(afterStr, NumberStyles.AllowDecimalPoint, 
                            CultureInfo.InvariantCulture, out after))
                        {
                            throw new FormatException(Constants.InvalidFile);
                        }
                    }

                    var section = new GridSection();
                    section.SpaceBefore = before;
                    section.SpaceAfter = after;

                    try
                    {
                        sorted.Add(index, section);
                    }
                    catch(ArgumentException)
                    {
                        throw new FormatException("Invalid file format, grid element " +
                            "has sections with equal indices. Index: " + index);
                    }
                }

                // Existing sections, including the default one, are replaced only after every
                // entry has parsed.
                this.Sections.Clear();
                for (index = 0; index < sorted.Count; index++)
                {
                    GridSection section;
                    if (!sorted.TryGetValue(index, out section))
                    {
                        throw new FormatException(Constants.InvalidFile
                            + " Missing grid element section #" + index);
                    }

                    this.Sections.Add(section);
                }
            }
        }

        internal override IList<StringDictionary> SaveChildProperties(
            ElementProperty property)
        {
            IList<StringDictionary> properties;
            
            if (property.Section() == Constants.SectionsSection) // Sections
            {
                // Save sections as child properties.

                properties = new List<StringDictionary>();
                for (int i = 0; i < this.Sections.Count; i++)
                {
                    var child = new StringDictionary();
                    var section = this.Sections[i];
                    var spaceBefore = section.SpaceBefore;
                    var spaceAfter = section.SpaceAfter;

                    child[Constants.PropKey] = i.ToString(CultureInfo.InvariantCulture);
                    // Zero spaces are left out; loading reads a missing value as 0.
                    if (spaceBefore > 0)
                    {
                        child[Constants.SectionSpaceBefore] = spaceBefore.ToString(CultureInfo.InvariantCulture);
                    }

                    if (spaceAfter > 0)
                    {
                        child[Constants.SectionSpaceAfter] = spaceAfter.ToString(CultureInfo.InvariantCulture);
                    }

                    properties.Add(child);
                }
            }
            else // General
            {
                properties = base.SaveChildProperties(property);
            }

            return properties;
        }

        #endregion
    }
}
