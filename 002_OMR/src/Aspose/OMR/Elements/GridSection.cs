#region Namespaces

using System;

#endregion

namespace Aspose.OMR.Elements
{
    /// <summary>
    /// Represents a column or row in a grid composing a single GridElement.
    /// </summary>
    public class GridSection : ISpacedArea
    {
        #region Fields

        private float spaceBefore;
        private float spaceAfter;

        #endregion

        #region ISpacedArea Members

        /// <summary>
        /// Gets or sets the amount of space to be reserved before a grid's cell.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The specified value is
        /// less than zero.</exception>
        public float SpaceBefore
        {
            get { return this.spaceBefore; }
            set
            {
                // Negative spacing is rejected because the spaces are subtracted from the area
                // when sub-areas are laid out.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("SpaceBefore value cannot be negative.");
                }

                this.spaceBefore = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount of space to be reserved after a grid's cell.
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
