/*
 * Base class for watermark-removal settings. It holds the inpainting algorithm, a mask given as
 * points or as a graphics path, and a progress handler. The algorithm can only be set through the
 * internal SetInpaintingMethod, which subclasses call in their constructors.
 */
using System.Collections.Generic;

namespace SelneNo.Watermark.Options
{
    public abstract class WatermarkOptions
    {
        private InpaintAlgorithm inpaintingMethod;
        /// <summary>
        /// Starts as an empty list rather than null. GraphicsPathMask starts as null.
        /// </summary>
        private IEnumerable<Point> mask = new List<Point>();
        private ProgressEventHandler precalculationProgressEventHandler;
        private GraphicsPath graphicsPathMask;
        protected WatermarkOptions()
        {
        }
        internal InpaintAlgorithm GetInpaintingMethod()
        {
            return inpaintingMethod;
        }
        internal void SetInpaintingMethod(InpaintAlgorithm method)
        {
            inpaintingMethod = method;
        }
        public IEnumerable<Point> Mask {
            get { return mask; }
            set { mask = value; }
        }
        public ProgressEventHandler PrecalculationProgressEventHandler {
            get { return precalculationProgressEventHandler; }
            set { precalculationProgressEventHandler = value; }
        }
        public GraphicsPath GraphicsPathMask {
            get { return graphicsPathMask; }
            set { graphicsPathMask = value; }
        }
    }
}
