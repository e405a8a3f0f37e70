/*
 * Adds to BasicElement an ordered list of cells, an optional per-element OmrConfig and a
 * horizontal flag, and serializes them. The constructor registers an ElementSection property after
 * the GeneralSection one from the base. SaveProperties and LoadProperties handle the flat general
 * dictionary, where the flag is stored as Constants.True or Constants.False. SaveChildProperties
 * and FillChildProperties turn cells into one StringDictionary each, and back. Each dictionary
 * holds the cell's index as the key, its value, and spaces that are written only when positive.
 * Loading rebuilds cells in index order and needs indices 0 to n-1 with no gap.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;

#endregion

namespace Aspose.OMR.Elements
{
    /// <summary>
    /// Defines a base class used for building OMR recognition elements
    /// with child cells.
    /// </summary>
    public abstract class OmrElement : BasicElement
    {
        #region Fields

        /// <summary>
        /// Cells returns this same list instance, so callers and FillChildProperties change it in
        /// place.
        /// </summary>
        private readonly IList<OmrCell> cells = new List<OmrCell>();

        /// <summary>
        /// Null means the ExtractData argument is used; ChoiceBoxElement and GridElement both
        /// prefer this value when set.
        /// </summary>
        private OmrConfig config;

        private bool isHorizontal;
        
        #endregion
        
        #region Base Members

        /// <summary>
        /// Initializes a new instance of the OmrElement class.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="position"></param>
        /// <param name="size"></param>
        protected OmrElement(string name, PointF position, SizeF size)
            : base(name, position, size)
        {
            // Runs after the base constructor, so Properties holds GeneralSection first and then
            // ElementSection; GridElement appends SectionsSection after these.
            this.AddMainProperty(Constants.ElementSection, Constants.NameProp);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets or sets the configuration for determining fill threshold
        /// for filled-in cell areas. When set, the element uses this value
        /// instead of the configuration passed to the ExtractData method.
        /// </summary>
        public OmrConfig Configuration
        {
            get { return this.config; }
            set { this.config = value; }
        }

        /// <summary>
        /// Gets or sets a value showing whether this element is horizontal
        /// (all cells are placed on the same horizontal line) or not.
        /// </summary>
        public virtual bool IsHorizontal
        {
            get { return this.isHorizontal; }
            set { this.isHorizontal = value; }
        }
        
        /// <summary>
        /// Gets a collection of cells used in this element. Cells represent the areas
        /// of forms where the options available to the user are printed.
        /// </summary>
        public virtual IList<OmrCell> Cells
        {
            get { return this.cells; }
        }

        public override StringDictionary SaveProperties()
        {
            var properties = base.SaveProperties();

            // Written as one of the two exact strings that LoadProperties accepts back.
            var horizontal = this.IsHorizontal? Constants.True : Constants.False;
            properties[Constants.CellsHorizontalProp] = horizontal;

            return properties;
        }

        public override void LoadProperties(StringDictionary properties)
        {
            // Reset first, so a missing key or a null or empty value leaves the element vertical.
            this.IsHorizontal = false;
            if (properties.ContainsKey(Constants.CellsHorizontalProp))
            {
                var horizontal = properties[Constants.CellsHorizontalProp];
                if(string.IsNullOrEmpty(horizontal))
                {
                    return;
                }

                // Exact, case-sensitive match against the two constants; any other non-empty value
                // reaches the FormatException below.
                switch(horizontal)
                {
                    case Constants.True :
                        {
                            this.IsHorizontal = true;
                            return;
                        }
                    case Constants.False :
                        {
                            this.IsHorizontal = false;
                            return;
                        }
                }

                throw new FormatException("IsHorizontal property has incorrect value.");
            }
        }
        #endregion

        #region Protected Methods

        internal override void FillChildProperties(
            ElementProperty property, IList<StringDictionary> children)
        {
            // Fill general property.
            base.FillChildProperties(property, children);

            // The base call handles GeneralSection; only ElementSection is handled here, and other
            // sections are ignored.
            if (property.Section() == Constants.ElementSection)
            {

                // Fill cell properties.

                int index;
                // Keyed by parsed index, so children can arrive in any order and are still added
                // in index order.
                var sorted = new Dictionary<int, OmrCell>(children.Count);

                foreach (var entry in children)
                {
                    // A missing value comes back null, and assigning null to OmrCell.Value throws
                    // ArgumentNullException.
                    var val = entry[Constants.PropValue];
                    var spaceBeforeStr = entry[Constants.CellSpaceBefore];
                    var spaceAfterStr = entry[Constants.CellSpaceAfter];
                    var indexStr = entry[Constants.PropKey];

                    // A missing or non-integer key throws FormatException.
                    if (!int.TryParse(indexStr, NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out index))
                    {
                        throw new FormatException(Constants.InvalidFile);
                    }

                    float spaceBefore = 0f;
                    if (!string.IsNullOrEmpty(spaceBeforeStr))
                    {
                        // AllowDecimalPoint alone permits no sign, whitespace or exponent: "2.5"
                        // parses to 2.5f, while "-1" fails and throws FormatException.
                        if (!float.TryParse(spaceBeforeStr, NumberStyles.AllowDecimalPoint, 
                            CultureInfo.InvariantCulture, out spaceBefore))
                        {
                            throw new FormatException(Constants.InvalidFile);
                        }
                    }

                    float spaceAfter = 0f;
                    if (!string.IsNullOrEmpty(spaceAfterStr))
                    {
                        if (!float.TryParse(spaceAfterStr, NumberStyles.AllowDecimalPoint, 
                            CultureInfo.InvariantCulture, out spaceAfter))
                        {
                            throw new FormatException(Constants.InvalidFile);
                        }
                    }

                    var cell = new OmrCell();
                    cell.Value = val;
                    cell.SpaceBefore = spaceBefore;
                    cell.SpaceAfter = spaceAfter;

                    // A duplicate index makes Dictionary.Add throw ArgumentException.
                    sorted.Add(index, cell);
                }

                // Checks every index below the entry count: keys 0, 1 and 3 give a count of 3,
                // index 2 is not found, and the message ends with "#2".
                for (index = 0; index < sorted.Count; index++)
                {
                    OmrCell cell;
                    if (!sorted.TryGetValue(index, out cell))
                    {
                        throw new FormatException(Constants.InvalidFile
                            + " Omr cell #" + index);
                    }

                    // Appended after any cells the list already holds.
                    this.Cells.Add(cell);
                }
            }
        }

        internal override IList<StringDictionary> SaveChildProperties(
            ElementProperty property)
        {
            IList<StringDictionary> properties;

            // ElementSection yields one dictionary per cell; any other section goes to the base,
            // which returns general properties for GeneralSection and an empty list otherwise.
            if (property.Section() == Constants.ElementSection) // Cells
            {

                // Save cells as child properties.

                properties = new List<StringDictionary>();
                for (int i = 0; i < this.Cells.Count; i++)
                {
                    var child = new StringDictionary();
                    var cell = this.Cells[i];
                    var val = cell.Value;
                    var spaceBefore = cell.SpaceBefore;
                    var spaceAfter = cell.SpaceAfter;

                    child[Constants.PropValue] = val;
                    // The key is the cell's position in the list, which is the index
                    // FillChildProperties sorts by.
                    child[Constants.PropKey] = i.ToString(CultureInfo.InvariantCulture);

                    // Zero spaces are left out because the loader defaults missing spaces to 0f:
                    // SpaceBefore 0 with SpaceAfter 1.5 writes only the after entry "1.5".
                    if (spaceBefore > 0)
                    {
                        child[Constants.CellSpaceBefore] =
                            spaceBefore.ToString(CultureInfo.InvariantCulture);
                    }

                    if (spaceAfter > 0)
                    {
                        child[Constants.CellSpaceAfter] =
                            spaceAfter.ToString(CultureInfo.InvariantCulture);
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
