namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Whip LogicalBox representation
    /// </summary>
    [ComVisible(false)]
    public class DwfWhipLogicalBox
    {
        private DwfWhipLogicalPoint _min;
        private DwfWhipLogicalPoint _max;

        /// <summary>
        /// Initializes a new instance of the <see cref="DwfWhipLogicalBox" /> class.
        /// </summary>
        /// <param name="min">The min point.</param>
        /// <param name="max">The max point.</param>
        public DwfWhipLogicalBox(DwfWhipLogicalPoint min, DwfWhipLogicalPoint max)
        {
            this.SetMax(max);
            this.SetMin(min);
        }

        /// <summary>
        /// Gets the lower left vertex of box
        /// </summary>
        /// <value>
        /// The lower left vertex of box
        /// </value>
        public DwfWhipLogicalPoint Min
        {
            get
            {
                return this._min;
            }
        }

        private void SetMin(DwfWhipLogicalPoint min)
        {
            this._min = min;
        }

        /// <summary>
        /// Gets the Upper right vertex of box
        /// </summary>
        /// <value>
        /// The Upper right vertex of box
        /// </value>
        public DwfWhipLogicalPoint Max
        {
            get
            {
                return this._max;
            }
        }

        private void SetMax(DwfWhipLogicalPoint val)
        {
            this._max = val;
        }

        internal void TransformBy(Matrix43 mat)
        {
            if (mat == null)
            {
                return;
            }

            if (this.Max != null)
            {
                this.SetMax(mat.Transform(this.Max));
            }

            if (this.Min != null)
            {
                this.SetMin(mat.Transform(this.Min));
            }
        }
    }
}
