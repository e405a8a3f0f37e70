/*
 * Turns a DWF polymarker record into marker geometry. ReadFrom chooses one of three point decoders
 * from the opcode byte of the current token and then marks the object materialized. Through
 * IInstanceFactory a caller asks CanCreate and then Create with the same host type. An EntryBundle
 * host gets a new polymarker whose points are already shifted and transformed, paired with a
 * scaled style. A CadRecordBase[] host gets one circle record per point. Both paths subtract
 * ShiftPoint from each point and use a clone of the given transform, or a default Transform2 when
 * it is null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
    /// <summary>
    /// The DWF drawable class is responsible to hold information for
    /// and about the DWF drawable unit to be drawn
    /// </summary>
    [ComVisible(false)]
    public class DwfWhipPolymarker : DwfWhipPointSet, IInstanceFactory
    {
        private Vector3D2 shiftPoint;

        /// <summary>
        /// Gets or sets the offset that is subtracted from every marker point
        /// </summary>
        public Vector3D2 ShiftPoint
        {
            get { return shiftPoint; }
            set { shiftPoint = value; }
        }

        #region IInstanceFactory Members

        /// <summary>
        /// Accepts exactly the two host types that Create handles; any other type yields false.
        /// </summary>
        bool IInstanceFactory.CanCreate(Type host, Transform2 transform)
        {
            if (host == typeof(EntryBundle))
            {
                return true;
            }
            else if (host == typeof(CadRecordBase[]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dispatches on host in the same way as CanCreate, and returns null for any other host, so
        /// callers should check CanCreate first.
        /// </summary>
        object IInstanceFactory.Create(Type host, Transform2 transform, object[] arequivalent)
        {
            if (host == typeof(EntryBundle))
            {
                return DwfDrawablePolymarker(transform, arequivalent);
            }
            else if (host == typeof(CadRecordBase[]))
            {
                return GetPoints(transform, arequivalent);
            }
            return null;
        }

        #endregion

        internal override IDwfDrawableVisitor CreateRecord()
        {
            return new PointSetConverter2();
        }

        internal override void ReadFrom(WhipReader binaryReader, IWhipDataReader metadata)
        {
            base.ReadFrom(binaryReader, metadata);
            // Only single-byte tokens can be decoded here; extended-ASCII and every other kind
            // throw the same error.
            ObjectKind vectorType = binaryReader.GetTokenKind();
            switch (vectorType)
            {
                case ObjectKind.SingleByte:
                    // The first buffer byte is tested against the binary opcode before the 'M' and
                    // 'm' tags, and each of the three selects a different base decoder.
                    byte targetOpCode = binaryReader.GetBuffer()[0];
                    if (targetOpCode == 0x8D)
                    {
                        DecodeDrawableLwp(metadata);
                    }
                    else if (targetOpCode == 'M')
                    {
                        base.DecodeDrawableP(metadata);
                    }
                    else if (targetOpCode == 'm')
                    {
                        base.DecodeDrawableLp(metadata);
                    }
                    else
                    {
                        throw new Exception(ResourceStrings2.GetString(-923369019));
                    }
                    break;
                case ObjectKind.ExtendedAscii:
                    throw new Exception(ResourceStrings2.GetString(-923369019));
                default:
                    throw new Exception(ResourceStrings2.GetString(-923369019));
            }
            // Set only after a decoder has run, because every failing branch throws before
            // reaching it.
            IsMaterialized = true;
        }

        internal override DwfWhipDrawable Clone()
        {
            DwfWhipPolymarker clone = new DwfWhipPolymarker();
            FillClone(clone);

            return clone;
        }

        /// <summary>
        /// Copies the state of this polymarker to the clone
        /// </summary>
        /// <param name="clone">The drawable that receives the copied state</param>
        protected override void FillClone(DwfWhipDrawable clone)
        {
            DwfWhipPolymarker cloneTarget = null;
            base.FillClone(clone);

            // A clone of another drawable type receives only the base state.
            if ((cloneTarget = clone as DwfWhipPolymarker) == null)
            {
                return;
            }

            if (ShiftPoint != null)
            {
                // A new Vector3D2 is built from the components so that the clone does not share
                // the shift offset with this object.
                cloneTarget.ShiftPoint = new Vector3D2(ShiftPoint.GetX(), ShiftPoint.GetY(), ShiftPoint.GetZ());
            }
        }

        private CadRecordBase[] GetPoints(Transform2 transform, object[] arequivalent)
        {
            List<CadRecordBase> records = new List<CadRecordBase>();

            Transform2 aref = new Transform2();
            if (transform != null)
            {
                aref = transform.Clone();
            }

            // The first ReferencePair in arequivalent becomes the style for every circle and later
            // entries are ignored; a null array, or one without a pair, leaves the style null.
            ReferencePair lw = null;
            if (arequivalent != null)
            {
                foreach (object @object in arequivalent)
                {
                    lw = @object as ReferencePair;
                    if (lw != null)
                    {
                        break;
                    }
                }
            }

            // multiplier is used to scale marker point
            float scaleMultiplier;
            if (LineWeight == null)
            {
                scaleMultiplier = (float)TransformMatrix.XScale;
            }
            else
            {
                // Math.Max keeps the divisor at least 1, so an XScale below 1 does not enlarge the
                // marker: weight 10 with XScale 4 gives 2.5, and with XScale 0.5 it gives 10.
                scaleMultiplier = (float)(LineWeight.GetWeight() / Math.Max(1d, TransformMatrix.XScale));
            }

            foreach (DwfWhipLogicalPoint point in this.Points)
            {
                CircleEntityProvider res = new CircleEntityProvider();

                Vector3D2 vector = new Vector3D2(point.X, point.Y);

                // A zero shift is skipped, since subtracting it would change nothing.
                if (ShiftPoint != null && !ShiftPoint.IsZero())
                {
                    vector = vector - ShiftPoint;
                }

                res.SetPosition(aref.TransformVector(vector));
                // Only the M11 entry of the transform scales the circle; the other matrix entries
                // are not considered.
                res.SetScale(scaleMultiplier * aref.GetM11());
                res.SetLayerStyle(lw);

                records.Add(res);
            }
            return records.ToArray();
        }

        private EntryBundle DwfDrawablePolymarker(Transform2 transform, object[] arequivalent)
        {
            Transform2 aref = new Transform2();
            if (transform != null)
            {
                aref = transform.Clone();
            }

            ReferencePair lw = null;
            if (arequivalent != null)
            {
                foreach (object @object in arequivalent)
                {
                    lw = @object as ReferencePair;
                    if (lw != null)
                    {
                        break;
                    }
                }
            }

            // Calculate X and Y scale of the transform matrix
            double m11 = aref.GetM11();
            double m21 = aref.GetM21();
            double m12 = aref.GetM12();
            double m22 = aref.GetM22();
            // Each axis scale is the length of one column of the 2x2 part. With m11=3 and m21=4
            // the X scale is 5; with m22=2 and m12=0 the Y scale is 2, so lineWeight becomes the
            // smaller value, 2.
            double transformXScale = Math.Sqrt(m11 * m11 + m21 * m21);
            double transformYScale = Math.Sqrt(m22 * m22 + m12 * m12);

            float lineWeight = (float)Math.Min(transformXScale, transformYScale);

            // The style is rebuilt with the left entry's thickness multiplied by that scale and
            // the right entry's value wrapped anew; a missing pair or a missing side leaves that
            // part null.
            ExtrusionSettings zLwp = lw == null || lw.GetLeft() == null ? null :
                                            new ExtrusionSettings(lw.GetLeft().GetThickness() * lineWeight, lw.GetLeft().GetTransform(), lw.GetLeft().GetValues());
            PrilatroWrapper pen = lw == null || lw.GetRight() == null ? null :
                                            new PrilatroWrapper(lw.GetRight().GetValue());

            ReferencePair style = new ReferencePair(zLwp, pen);

            List<DwfWhipLogicalPoint> newPoints = new List<DwfWhipLogicalPoint>();
            // Points are shifted and transformed here, so the resulting drawable holds its points
            // in target coordinates.
            foreach (DwfWhipLogicalPoint point in this.Points)
            {
                Vector3D2 vector = new Vector3D2(point.X, point.Y);
                if (ShiftPoint != null && !ShiftPoint.IsZero())
                {
                    vector = vector - ShiftPoint;
                }
                Vector3D2 newPoint = aref.TransformVector(vector);
                newPoints.Add(new DwfWhipLogicalPoint(newPoint.GetX(), newPoint.GetY()));
            }

            DwfWhipPolymarker resDrawable = new DwfWhipPolymarker();
            resDrawable.points = newPoints;
            resDrawable.SetBoxes(GetBoxes());
            resDrawable.IsVisible = this.IsVisible;
            resDrawable.LayerIndex = this.LayerIndex;
            resDrawable.LineStyle = this.LineStyle;
            DwfWhipLineWeight weight = new DwfWhipLineWeight();
            // The new weight is the existing weight, or TransformMatrix.XScale when none is set,
            // multiplied by the smaller axis scale.
            weight.SetWeight((LineWeight == null ? TransformMatrix.XScale : LineWeight.GetWeight()) * lineWeight);
            resDrawable.LineWeight = weight;
            resDrawable.TransformMatrix = this.TransformMatrix;
            resDrawable.ShiftPoint = this.ShiftPoint;

            // The new drawable becomes the handler of a single item group, which is bundled with
            // the rebuilt style.
            ItemGroup group = new ItemGroup(null, false);
            group.SetHandler(resDrawable);
            return new EntryBundle(new ItemGroup[] { group }, style);
        }
    }
}
