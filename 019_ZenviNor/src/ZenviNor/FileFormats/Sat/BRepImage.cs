using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Sat
{
    /// <summary>
    /// Base for solid-model images; the model is checked for vertices up front, while the edge map
    /// and size are built lazily on first use.
    /// </summary>
    [ComVisible(false)]
    public abstract class BRepImage : Image
    {
        private readonly DrawingModel2 satModel;
        private Dictionary<int, List<YmiTriple>> entityMap;
        private BoundsCalculator4 viewport;
        private int? width;
        private int? height;
        private int? depth;

        internal BRepImage(DrawingModel2 satdata)
        {
            // Fails fast on a model without vertices, so later bounds and size work can assume
            // there is geometry to measure.
            var vertex = new ClearanceValidator(satdata);

            if (!vertex.Validate())
                throw new ArgumentException("satdata does not have vertices");

            satModel = satdata;
            // The viewport is created after the model is stored because it receives this instance.
            SetViewport(new BoundsCalculator4(this, new ObserverPoint()));
        }

        internal DrawingModel2 GetSatReader()
        {
            return satModel;
        }

        /// <summary>
        /// Builds the map once and caches it; later calls return the same dictionary without
        /// rebuilding it.
        /// </summary>
        internal Dictionary<int, List<YmiTriple>> GetEntityMap()
        {
            if (entityMap != null)
                return entityMap;

            var pcollector = new ContourBuilder(satModel, null);
            entityMap = pcollector.GetSegmentsDictionary();
            return entityMap;
        }

        internal BoundsCalculator4 GetViewport()
        {
            return viewport;
        }

        private void SetViewport(BoundsCalculator4 value)
        {
            viewport = value;
        }

        /// <summary>
        /// Gets width of the image in pixels.
        /// </summary>
        /// <value>The width of the image in pixels.</value>
        public override int Width
        {
            get
            {
                if (width == null) CalculateSize();
                return width.GetValueOrDefault();

            }
        }

        /// <summary>
        /// Gets height of the image in pixels.
        /// </summary>
        /// <value>The height of the image in pixels.</value>
        public override int Height
        {
            get
            {
                if (height == null) CalculateSize();
                return height.GetValueOrDefault();

            }
        }

        /// <summary>
        /// Gets the depth of the image in pixels.
        /// </summary>
        /// <value>The depth of the image in pixels.</value>
        public override int Depth
        {
            get
            {
                if (depth == null) CalculateSize();
                return depth.GetValueOrDefault();

            }
        }

        /// <summary>
        /// Clears all three sizes first, so if the entity map is null, each dimension getter
        /// returns 0 through GetValueOrDefault.
        /// </summary>
        private void CalculateSize()
        {
            width = null;
            height = null;
            depth = null;

            if (GetEntityMap() == null)
                return;

            var iter = new BRepBoundsInfo(this, 0);

            // Each dimension is max minus min on one axis, cast to int, which truncates toward
            // zero; for example, a maximum of 10.7 and minimum of 2.2 gives 8.
            width = (int)(iter.GetMaximum().eqit() - iter.GetMinimum().eqit());
            height = (int)(iter.GetMaximum().eqiv() - iter.GetMinimum().eqiv());
            depth = (int)(iter.GetMaximum().eqix() - iter.GetMinimum().eqix());
        }

        /// <summary>
        /// Always reports 3D, so callers take the path that also uses Depth.
        /// </summary>
        internal override bool Is3D
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a flag indicating if all image data is loaded.
        /// </summary>
        /// <value>The is cached.</value>
        public override bool IsCached
        {
            // Always false, so callers should not expect all image data to be loaded.
            get { return false; }
        }
    }
}
