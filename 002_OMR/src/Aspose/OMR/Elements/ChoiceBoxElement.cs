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
    /// Represents an element for forms consisting of a simple choice of predefined values
    /// in which each value is marked by filling in or coloring in the space held for it.
    /// </summary>
    public class ChoiceBoxElement : OmrElement
    {
        #region Fields

        private bool multipleAllowed;
        
        #endregion
        
        #region Public Members

        /// <summary>
        /// Initializes a new instance of the ChoiceBoxElement class with the specified 
        /// name, position and size.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="position"></param>
        /// <param name="size"></param>
        public ChoiceBoxElement(string name, PointF position, SizeF size) :
            base(name, position, size)
        {
        }

        /// <summary>
        /// Determines whether multiple selections (answers) are allowed in this choice box.
        /// </summary>
        public bool MultipleSelectionAllowed
        {
            get { return this.multipleAllowed; }
            set { this.multipleAllowed = value; }
        }

        /// <summary>
        /// Extracts data from the specified image using this element
        /// and optionally configuration settings.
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

            // A config argument may be null only when the element has its own Configuration, and
            // that one takes precedence.
            if (config == null && this.Configuration == null)
            {
                throw new ArgumentNullException("config");
            }

            // Get cell zone (image area where cell values reside).
            // Convert cell space info into spaces between cells.

            var spacedAreas = new ISpacedArea[this.Cells.Count];
            for (int i = 0; i < this.Cells.Count; i++)
                spacedAreas[i] = this.Cells[i];

            var area = new RectangleF(this.Position, this.Size);
            // Cells are laid out along the element's own direction, consuming each cell's space
            // before and after.
            var cells = OmrEngine.GetSpacedSubAreas(
                area, spacedAreas, this.IsHorizontal);

            var localConfig = this.Configuration ?? config;

            // Extract data from cells.

            if (!this.MultipleSelectionAllowed)
            {
                return this.ExtractDataSingle(image, cells, localConfig);
            }
            else
            {
                return this.ExtractDataMultiple(image, cells, localConfig);
            }
        }

        public override void LoadProperties(StringDictionary properties)
        {
            base.LoadProperties(properties);

            // A missing key means single selection; any other text than true or false, ignoring
            // case, throws.
            this.MultipleSelectionAllowed = false;
            if (properties.ContainsKey(Constants.MultipleAllowed))
            {
                var multiple = properties[Constants.MultipleAllowed];
                var hor = string.Equals(multiple, bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
                bool ver = false;

                if (!hor)
                {
                    ver = string.Equals(multiple, bool.FalseString, StringComparison.InvariantCultureIgnoreCase);
                }
                
                if(!hor && !ver)
                {
                    throw new FormatException("Multiple allowed property has incorrect value.");
                }

                this.MultipleSelectionAllowed = hor;
            }
        }

        public override StringDictionary SaveProperties()
        {
            var properties = base.SaveProperties();

            // Only true is written; a missing key reads back as false, so the round trip holds.
            if (this.MultipleSelectionAllowed)
                properties[Constants.MultipleAllowed] =
                    this.MultipleSelectionAllowed.ToString(CultureInfo.InvariantCulture);

            return properties;
        }
        
        #endregion

        #region Internal Methods

        /// <summary>
        /// Picks the single cell with the highest measured ratio. With no cells, max stays -1 and
        /// is below any threshold of zero or more, so the result is empty. On ties the first cell
        /// wins.
        /// </summary>
        private string ExtractDataSingle(OmrImage image, RectangleF[] cells, OmrConfig config)
        {
            // Calculate ratio (black areas / total areas) for cell zones.
            // Get string value of the cell with maximal ratio,
            // or an empty string, if maximal ratio is lower than the fill threshold.

            var max = -1d;
            var maxStringIndex = -1;

            for (int i = 0; i < cells.Length; i++)
            {
                var cell = cells[i];
                var ratio = image.MeasureWhiteSpace(cell, !config.TrimWhitePixels);
                if (ratio > max)
                {
                    max = ratio;
                    maxStringIndex = i;
                }
            }

            var result = string.Empty;
            // The threshold is strict: a ratio equal to it is not counted as filled.
            if (max > config.FillThreshold)
            {
                result = this.Cells[maxStringIndex].Value;
            }
            
            return result;
        }

        private string ExtractDataMultiple(OmrImage image, RectangleF[] cells, OmrConfig config)
        {
            var markedIndexes =  new List<int>();

            // Calculate ratio (black areas / total areas) for cell zones.
            // Collect string values of all cells whose ratio
            // is greater than the fill threshold.

            for (int i = 0; i < cells.Length; i++)
            {
                var cell = cells[i];
                var ratio = image.MeasureWhiteSpace(cell, !config.TrimWhitePixels);
                if (ratio > config.FillThreshold)
                {
                    markedIndexes.Add(i);
                }
            }
            
            // Values come in cell order, each followed by a space, so a non-empty result ends with
            // a space; no marks give an empty string.
            var sb = new StringBuilder();
            foreach(var index in markedIndexes)
            {
                sb.Append(this.Cells[index].Value);
                sb.Append(' ');
            }

            return sb.ToString();
        }

        #endregion
    }
}
