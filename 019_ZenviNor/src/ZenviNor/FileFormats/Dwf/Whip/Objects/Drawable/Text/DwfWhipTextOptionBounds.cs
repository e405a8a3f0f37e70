/*
 * Holds the corner points of a text option box, which are read as four points from either token
 * form and mapped in place when a transform is applied.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.Text
{
    /// <summary>
    /// Represents information about text option box
    /// </summary>
    [ComVisible(false)]
    public class DwfWhipTextOptionBounds : DwfWhipObject
    {
        /// <summary>
        /// ReadFrom appends to this list, so reading twice on one instance accumulates points.
        /// </summary>
        private List<DwfWhipLogicalPoint> points = new List<DwfWhipLogicalPoint>(2);

        /// <summary>
        /// Default constructor
        /// </summary>
        public DwfWhipTextOptionBounds()
            : base()
        {
        }

        /// <summary>
        /// Points of the text option bounds box
        /// </summary>
        public DwfWhipLogicalPoint[] Points
        {
            // Returns a new array on each call, so changing that array does not alter the stored
            // points; assigning null is ignored.
            get { return this.points.ToArray(); }
            set
            {
                if (value != null)
                    this.points = new List<DwfWhipLogicalPoint>(value);
            }
        }

        internal override void ReadFrom(WhipReader binaryReader, IWhipDataReader metadata)
        {
            base.ReadFrom(binaryReader, metadata);

            // A token that is not extended ASCII reads all four points in one ReadPoints call; the
            // extended-ASCII form reads them one at a time and then calls WriteTo on the reader.
            if (binaryReader.GetTokenKind() != ObjectKind.ExtendedAscii)
            {
                foreach (DwfWhipLogicalPoint value in metadata.ReadPoints(4, 32))
                {
                    points.Add(value);
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    DwfWhipLogicalPoint value = metadata.ReadPoint();
                    points.Add(value);
                }

                binaryReader.WriteTo(metadata);
            }

            IsMaterialized = true;
        }

        internal void TransformPoints(IWhipDataReader metadata)
        {
            // Copying to an array first lets the list be cleared and refilled with the mapped
            // points in the same order.
            DwfWhipLogicalPoint[] temporaryPoints = points.ToArray();
            points.Clear();

            foreach (DwfWhipLogicalPoint point in temporaryPoints)
            {
                points.Add(metadata.TransformPoint(point));
            }
        }

        internal override void ApplyTransform(IWhipDataReader metadata, Matrix43 transform)
        {
            base.ApplyTransform(metadata, transform);
            // Calls the single-argument overload, which makes its own base call and then maps the
            // points.
            ApplyTransform(transform);
        }

        internal override void ApplyTransform(Matrix43 transform)
        {
            base.ApplyTransform(transform);
            // A null transform leaves the points unchanged.
            if (transform == null)
            {
                return;
            }
            for (int i = 0; i < points.Count; i++)
            {
                points[i] = transform.Transform(points[i]);
            }
        }
    }
}
