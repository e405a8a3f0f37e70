using System.Collections.Generic;
using Aspose.PSD.FileFormats.Core.VectorPaths;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents vector path resource.
    /// </summary>
    /// <seealso cref="IPath" />
    public class VectorPath : IPath
    {
        #region Fields
        private List<IPathShape> _shapes;
        private bool fillStartsWithAllPixels = false;
        private int version;

        private bool disabled;
        private bool notLinked;
        private bool inverted;
        #endregion

        #region ctors

        /// <summary>
        /// Rebuilds shapes and flags from the resource's record sequence.
        /// </summary>
        internal VectorPath(VectorPathDataResource source)
        {
            InitShapes(source);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VectorPath" /> class.
        /// </summary>
        public VectorPath()
        {
            _shapes = new List<IPathShape>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether [fill starts with all pixels].
        /// </summary>
        /// <value><c>true</c> if [fill starts with all pixels]; otherwise, <c>false</c>.</value>
        public bool IsFillStartsWithAllPixels
        {
            get { return fillStartsWithAllPixels; }
            set { fillStartsWithAllPixels = value; }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disabled.
        /// </summary>
        /// <value><c>true</c> if this instance is disabled; otherwise, <c>false</c>.</value>
        public bool IsDisabled
        {
            get { return disabled; }
            set { disabled = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the path is not linked.
        /// </summary>
        /// <value><c>true</c> if this this vector path is not linked; otherwise, <c>false</c>.</value>
        public bool IsNotLinked
        {
            get { return notLinked; }
            set { notLinked = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is inverted.
        /// </summary>
        /// <value><c>true</c> if this instance is inverted; otherwise, <c>false</c>.</value>
        public bool IsInverted
        {
            get { return inverted; }
            set { inverted = value; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Gets shapes in path.
        /// </summary>
        /// <returns>Array of <see cref="IPathShape"/></returns>
        public IPathShape[] GetItems()
        {
            return _shapes.ToArray();
        }

        /// <summary>
        /// Sets the shapes.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        public void SetItems(IPathShape[] shapes)
        {
            // Copies the array, so later edits to it do not affect this path. A null array throws.
            _shapes = new List<IPathShape>(shapes);
        }

        /// <summary>
        /// Each LengthRecord starts a new shape, and the BezierKnotRecords after it belong to that
        /// shape. Other record types are ignored. For example, [Fill, LenA, K1, K2, LenB, K3]
        /// yields (LenA, [K1, K2]) and (LenB, [K3]).
        /// </summary>
        private void InitShapes(VectorPathDataResource source)
        {
            var shapes = new List<IPathShape>();
            InitialFillRuleRecord initialFillRule = null;
            LengthRecord length = null;
            var knots = new List<BezierKnotRecord>();
            foreach (VectorPathRecord record in source.Paths)
            {
                if (record is LengthRecord)
                {
                    // The previous shape is emitted only if it has knots. A LengthRecord with no
                    // knots after it is replaced by the next one and produces no shape.
                    if (knots.Count > 0)
                    {
                        // ToArray copies the knots, so clearing the list afterwards leaves the
                        // shape intact.
                        shapes.Add(new PathShape(length, knots.ToArray()));
                        length = null;
                        knots.Clear();
                    }

                    length = (LengthRecord)record;
                }
                else if (record is BezierKnotRecord)
                {
                    // Knots before any LengthRecord form a shape with a null length.
                    knots.Add((BezierKnotRecord)record);
                }
                else if (record is InitialFillRuleRecord)
                {
                    // With several fill rule records, the last one wins.
                    initialFillRule = (InitialFillRuleRecord)record;
                }
            }
            // Emits the final shape, which has no LengthRecord after it to trigger the emit.
            if (knots.Count > 0)
            {
                shapes.Add(new PathShape(length, knots.ToArray()));
                length = null;
                knots.Clear();
            }

            // Without a fill rule record, the flag defaults to false.
            IsFillStartsWithAllPixels = initialFillRule != null ? initialFillRule.IsFillStartsWithAllPixels : false;
            _shapes = shapes;
            Version = source.Version;
            IsNotLinked = source.IsNotLinked;
            IsDisabled = source.IsDisabled;
            IsInverted = source.IsInverted;
        }

        #endregion
    }
}
