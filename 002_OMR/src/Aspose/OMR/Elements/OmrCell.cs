#region Namespaces

using System;

#endregion

namespace Aspose.OMR.Elements
{
    /// <summary>
    /// Represents a single cell used in an OMR element.
    /// </summary>
    public class OmrCell : ISpacedArea
    {
        #region Fields

        private float spaceBefore;
        private float spaceAfter;
        private string value;

        #endregion

        #region Public Members

        /// <summary>
        /// Gets or sets the string value of a cell.
        /// </summary>
        public string Value
        {
            get { return this.value; }
            set
            {
                // Null is rejected so extraction can always use Value; an empty string is allowed.
                if (value == null)
                {
                    throw new ArgumentNullException("Value");
                }

                this.value = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount of space to be reserved before this cell.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The specified value is
        /// less than zero.</exception>
        public float SpaceBefore
        {
            get { return this.spaceBefore; }
            set
            {
                // Spacing must be zero or more, matching GridSection.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("SpaceBefore value cannot be negative.");
                }

                this.spaceBefore = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount of space to be reserved after this cell.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The specified value is
        /// less than zero.</exception>
        public float SpaceAfter
        {
            get { return this.spaceAfter; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("SpaceAfter value cannot be negative.");
                }

                this.spaceAfter = value;
            }
        }
        #endregion
    }
}
