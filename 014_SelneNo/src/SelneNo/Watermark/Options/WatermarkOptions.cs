using System.Collections.Generic;

namespace SelneNo.Watermark.Options
{
    /// <summary>
    /// Class WatermarkOptions. Base class of the watermark removal options.
    /// </summary>
    public abstract class WatermarkOptions
    {
        /// <summary>
        /// Reachable only through the internal GetMode and SetMode, never from public callers.
        /// </summary>
        private WatermarkLayer mode;
        /// <summary>
        /// Starts as an empty list, so Mask is not null unless null is assigned, e.g. for options
        /// built from a path.
        /// </summary>
        private IEnumerable<Point> mask = new List<Point>();
        private ProgressEventHandler precalculationProgressEventHandler;
        /// <summary>
        /// Null until assigned, as with options built from a point list.
        /// </summary>
        private GraphicsPath graphicsPathMask;

        /// <summary>
        /// Prevents a default instance of the <see cref="WatermarkOptions"/> class from being created.
        /// </summary>
        protected WatermarkOptions()
        {
        }

        internal WatermarkLayer GetMode()
        {
            return this.mode;
        }

        internal void SetMode(WatermarkLayer value)
        {
            this.mode = value;
        }

        /// <summary>
        /// Gets a mask for restored pixels. Defines what area should be restored.
        /// </summary>
        /// <value>
        /// The mask.
        /// </value>
        public IEnumerable<Point> Mask
        {
            get
            {
                return this.mask;
            }

            set
            {
                // Keeps the caller's sequence by reference without enumerating it. A null value
                // replaces the empty default.
                this.mask = value;
            }
        }

        /// <summary>
        /// Gets or sets the precalculation progress.
        /// </summary>
        /// <value>
        /// The precalculation progress.
        /// </value>
        public ProgressEventHandler PrecalculationProgressEventHandler
        {
            get
            {
                return this.precalculationProgressEventHandler;
            }

            set
            {
                this.precalculationProgressEventHandler = value;
            }
        }

        /// <summary>
        /// Gets or sets the graphics path mask.
        /// </summary>
        /// <value>
        /// The graphics path mask.
        /// </value>
        public GraphicsPath GraphicsPathMask
        {
            get
            {
                return this.graphicsPathMask;
            }

            set
            {
                this.graphicsPathMask = value;
            }
        }
    }
}
