using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Core.VectorPaths;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// This layer shape that provides bazier curves for the area.
    /// </summary>
    public class PathShape : IPathShape
    {
        /// <summary>
        /// List of bezier knots.
        /// </summary>
        private List<BezierKnotRecord> bezierKnots;

        /// <summary>
        /// The space indicator bool Flag value.
        /// </summary>
        private bool isClosed;

        /// <summary>
        /// The <see cref="PathOperations"/> value.
        /// </summary>
        private PathOperations pathOperations;

        /// <summary>
        /// Index of the shape in the collection of shapes.
        /// </summary>
        private ushort shapeIndex;

        /// <summary>
        /// Defaut constructor. Creates an instance of <see cref="PathShape"/> class.
        /// </summary>
        public PathShape()
        {
            // Start with an empty knot list so GetItems and ToVectorPathRecords work before any
            // knots are set.
            this.bezierKnots = new List<BezierKnotRecord>();
            this.PathOperations = PathOperations.CombineShapes;
        }

        /// <summary>
        /// Creates an instance of <see cref="PathShape"/> class from a length record and Bezier knots.
        /// </summary>
        /// <param name="lengthRecord">Vector length record.</param>
        /// <param name="bezierKnotRecords">List of Bezier knot records.</param>
        public PathShape(LengthRecord lengthRecord, BezierKnotRecord[] bezierKnotRecords)
            : this()
        {
            // Only the flag, operation and index are taken from the length record. The knot count
            // comes from the array itself.
            this.IsClosed = lengthRecord.IsClosed;
            this.PathOperations = lengthRecord.PathOperations;
            this.ShapeIndex = lengthRecord.ShapeIndex;
            // The array's contents are copied into a new list, so later changes to that array do
            // not affect this shape. A null array throws.
            this.bezierKnots = new List<BezierKnotRecord>(bezierKnotRecords);
        }
        #region Implementation of IPathShape

        /// <summary>
        /// Gets a value indicating whether shape is closed.
        /// </summary>
        public bool IsClosed
        {
            get { return this.isClosed; }
            set { this.isClosed = value; }
        }

        /// <summary>
        /// Gets or sets current shape path operations.
        /// </summary>
        public PathOperations PathOperations
        {
            get { return this.pathOperations; }
            set { this.pathOperations = value; }
        }

        /// <summary>
        /// Gets or sets the index for a shape in the collection of shapes (ending groups are not considered).
        /// </summary>
        public ushort ShapeIndex
        {
            get { return this.shapeIndex; }
            set { this.shapeIndex = value; }
        }

        /// <summary>
        /// Gets array of shape <see cref="BezierKnotRecord"/> items.
        /// </summary>
        /// <returns>Array of Bezier knots.</returns>
        public BezierKnotRecord[] GetItems()
        {
            // Returns a copy, so changing the returned array does not change the shape's knots.
            return this.bezierKnots.ToArray();
        }

        /// <summary>
        /// Sets shape <see cref="BezierKnotRecord"/> items.
        /// </summary>
        /// <param name="bezierPoints">Array of Bezier knots.</param>
        public void SetItems(BezierKnotRecord[] bezierPoints)
        {
            // Replaces the knots with a copy of the array. A null array throws here rather than on
            // a later read.
            this.bezierKnots = new List<BezierKnotRecord>(bezierPoints);
        }
        /// <summary>
        /// Converts shape <see cref="BezierKnotRecord"/> items into list of <see cref="VectorPathRecord"/>.
        /// </summary>
        /// <returns>Returns a collection of vector path records.</returns>
        public IEnumerable<VectorPathRecord> ToVectorPathRecords()
        {
            List<VectorPathRecord> vectorPathRecords = new List<VectorPathRecord>();
            LengthRecord lengthRecord = new LengthRecord();
            lengthRecord.IsClosed = this.IsClosed;
            // The length record carries the knot count so a reader knows how many knot records
            // follow it. An empty shape gives a count of 0.
            lengthRecord.BezierKnotRecordsCount = this.bezierKnots.Count;
            lengthRecord.PathOperations = this.PathOperations;
            lengthRecord.ShapeIndex = this.ShapeIndex;

            // Order matters: the length record comes first, followed by the knots in stored order.
            vectorPathRecords.Add(lengthRecord);
            if (this.bezierKnots != null)
            {
                vectorPathRecords.AddRange(this.bezierKnots.ToArray());
            }

            return vectorPathRecords;
        }
        #endregion
    }
}
