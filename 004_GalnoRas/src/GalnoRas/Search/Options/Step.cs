namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Represents a step with a lower limit and a level.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Step
    {
        /// <summary>
        /// The class is immutable once constructed. Neither value is range-checked, so negative
        /// values and a level below the limit are kept as given.
        /// </summary>
        private readonly int from;

        private readonly int step;

        /// <summary>
        /// Initializes a new instance of the <see cref="Step"/> class.
        /// </summary>
        /// <param name="lowerLimit">A lower limit.</param>
        /// <param name="level">A level.</param>
        public Step(int lowerLimit, int level)
        {
            // The lower limit and level map to the fields from and step. The properties read them
            // back unchanged.
            this.from = lowerLimit;
            this.step = level;
        }

        /// <summary>
        /// Gets a lower limit.
        /// </summary>
        public int LowerLimit
        {
            get { return this.from; }
        }

        /// <summary>
        /// Gets a level.
        /// </summary>
        public int Level
        {
            get { return this.step; }
        }
    }
}
