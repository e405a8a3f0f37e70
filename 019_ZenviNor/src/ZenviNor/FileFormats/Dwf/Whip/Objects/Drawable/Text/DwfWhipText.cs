/*
 * Holds one text drawable from a Whip stream: its position, string, optional scoring, bounds and
 * reserved options, and font. ReadFrom fills it from a binary or ASCII token and then maps its
 * points through the reader's logical transform. TransformBy and ApplyPointTransform move the
 * points later on, and Clone and FillClone copy it. Through IInstanceFactory it can be turned into
 * an EntryBundle or a CAD text record, but only when its size after the scale part of the given
 * transform reaches a threshold. Both conversions subtract ShiftPoint before transforming.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Geometry;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Visual;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.Text
{
    [ComVisible(false)]
    [DebuggerDisplay("{Text}")]
    public class DwfWhipText : DwfWhipDrawable, IInstanceFactory
    {
        #region Whip Properties

        /// <summary>
        /// Set by ReadFrom, replaced by each transform, and read by CalculateExtents, GetTextSize
        /// and both conversions.
        /// </summary>
        private DwfWhipLogicalPoint position;

        public DwfWhipLogicalPoint Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        private DwfString text;

        public DwfString Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// Filled only by the extended binary form, where the marker tag is present; otherwise it
        /// stays as set from outside.
        /// </summary>
        private DwfWhipTextOptionScoring overscore;

        public DwfWhipTextOptionScoring Overscore
        {
            get
            {
                return this.overscore;
            }
            set
            {
                this.overscore = value;
            }
        }

        private DwfWhipTextOptionScoring underscore;

        public DwfWhipTextOptionScoring Underscore
        {
            get
            {
                return this.underscore;
            }
            set
            {
                this.underscore = value;
            }
        }

        /// <summary>
        /// Corner points of the text. They are read only in the extended binary form and moved by
        /// every transform method. GetTextSize uses them when the font gives no positive height.
        /// </summary>
        private DwfWhipTextOptionBounds bounds;

        public DwfWhipTextOptionBounds Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                this.bounds = value;
            }
        }

        /// <summary>
        /// Read only when the stream header version is at least ReservedMinVersion. It is cloned
        /// element by element, unlike Overscore and Underscore.
        /// </summary>
        private DwfWhipTextOptionScoring reserved;

        public DwfWhipTextOptionScoring Reserved
        {
            get
            {
                return this.reserved;
            }
            set
            {
                this.reserved = value;
            }
        }

        /// <summary>
        /// Compared against the header version value in ReadFrom. It gates the extra reserved
        /// option that follows the bounds.
        /// </summary>
        private readonly static int ReservedMinVersion = 600;

        /// <summary>
        /// Binary text is parsed only when the header version value is at least this. Below it,
        /// ReadFrom reads nothing for the binary case but still applies the logical transform.
        /// </summary>
        private readonly static int ExtendedTextMinVersion = 32;

        /// <summary>
        /// Optional. GetTextSize reads its height, CreateTextEntity reads its name, and
        /// ApplyPointTransform transforms it with the points.
        /// </summary>
        private Objects.Service.DwfWhipFont font;

        public Objects.Service.DwfWhipFont Font
        {
            get
            {
                return this.font;
            }
            set
            {
                this.font = value;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the minimal point
        /// </summary>
        public override Cad3DPoint MinPoint
        {
            // Extents are computed lazily, once, while the stored value is null. CalculateExtents
            // sets both corners together, so reading either property fills both.
            get
            {
                if (minPoint == null)
                {
                    this.CalculateExtents();
                }

                return this.minPoint;
            }
        }

        /// <summary>
        /// Gets the maximal point
        /// </summary>
        public override Cad3DPoint MaxPoint
        {
            get
            {
                if (maxPoint == null)
                {
                    this.CalculateExtents();
                }

                return this.maxPoint;
            }
        }

        /// <summary>
        /// Offset subtracted from Position and from every bounds point before the base transform in
        /// the conversions. A null or zero vector leaves the points unchanged.
        /// </summary>
        private Vector3D2 shiftPoint;

        public Vector3D2 ShiftPoint
        {
            get
            {
                return this.shiftPoint;
            }
            set
            {
                this.shiftPoint = value;
            }
        }

        /// <summary>
        /// Answers whether a conversion is worth making, using the text size after the scale part
        /// of the transform. A null transform is replaced by a default Transform2. For example,
        /// font height 0.1 with scale 1.9 gives 0.19. That is refused for EntryBundle, since it is
        /// below 0.2, but accepted for CadRecordBase, since it is at least 0.18. Any other
        /// requested type is refused.
        /// </summary>
        bool IInstanceFactory.CanCreate(Type objectType, Transform2 transform)
        {
            if (objectType == typeof(EntryBundle))
            {
                Transform2 baseTransformMatrix = transform == null ?
                        new Transform2() : transform.GetTransformMatrixBase();
                if ((double)this.GetTextSize(baseTransformMatrix) < 0.2)
                {
                    return false;
                }

                return true;
            }

            if (objectType == typeof(CadRecordBase))
            {
                Transform2 baseTransformMatrix = transform == null ?
                        new Transform2() : transform.GetTransformMatrixBase();
                if ((double)this.GetTextSize(baseTransformMatrix) < 0.18)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Dispatches on the same two types as CanCreate but does not recheck the size thresholds
        /// itself. Unknown types yield null.
        /// </summary>
        object IInstanceFactory.Create(Type objectType, Transform2 transform, object[] drawingAttibutes)
        {
            if (objectType == typeof(EntryBundle))
            {
                return this.CreateEntryBundle(transform, drawingAttibutes);
            }

            if (objectType == typeof(CadRecordBase))
            {
                return this.CreateTextEntity(transform, drawingAttibutes);
            }
            return null;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Rendering of this drawable is delegated to a new DwfTextRenderer for each call.
        /// </summary>
        internal override IDwfDrawableVisitor CreateLoader()
        {
            return new DwfTextRenderer();
        }

        /// <summary>
        /// A null visitor is ignored rather than raising.
        /// </summary>
        internal override void Accept(WhipVisitor visitor)
        {
            if (visitor == null)
            {
                return;
            }

            visitor.Visit(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps Position and any bounds through the reader's logical transform. ReadFrom calls it
        /// for binary input only.
        /// </summary>
        private void TransformToLogical(IWhipDataReader output)
        {
            this.Position = output.TransformPoint(this.Position);
            if (this.Bounds != null)
            {
                this.Bounds.TransformPoints(output);
            }
        }
        #endregion
        #region Internal Methods

        /// <summary>
        /// The base part is read first, so the shared drawable state is filled before the
        /// text-specific fields. IsMaterialized is set only when no branch throws.
        /// </summary>
        internal override void ReadFrom(WhipReader input, IWhipDataReader inputState)
        {
            base.ReadFrom(input, inputState);

            switch (input.GetTokenKind())
            {
                case ObjectKind.Binary:
                    {
                        // The first tag character picks the layout. The marker gives point,
                        // string, overscore, underscore, bounds and, for newer versions, reserved,
                        // in that order. An 'x' gives only point and string. Any other character
                        // throws. The reads must follow the stream order.
                        if (inputState.GetHeader().GetVersion().GetValue() >= ExtendedTextMinVersion)
                        {
                            char b = Convert.ToChar(24);
                            if (input.GetTag()[0] == b)
                            {
                                // Optional first byte, when set to 24, text has extra info
                                CodeLookup stream = new CodeLookup();

                                // Reads one point with a 32-bit argument and keeps the single
                                // element returned.
                                this.Position = inputState.ReadPoints(1, 32)[0];
                                this.Text = new DwfString();
                                this.Text.ReadString(inputState);
                                this.Overscore = new DwfWhipTextOptionScoring();
                                this.Overscore.ReadFrom(stream, inputState);
                                this.Underscore = new DwfWhipTextOptionScoring();
                                this.Underscore.ReadFrom(stream, inputState);
                                this.Bounds = new DwfWhipTextOptionBounds();
                                this.Bounds.ReadFrom(stream, inputState);

                                if (inputState.GetHeader().GetVersion().GetValue() >= ReservedMinVersion)
                                {
                                    this.Reserved = new DwfWhipTextOptionScoring();
                                    this.Reserved.ReadFrom(stream, inputState);
                                }
                            }
                            else if (input.GetTag()[0] == 'x')
                            {
                                this.Position = inputState.ReadPoints(1, 32)[0];
                                this.Text = new DwfString();
                                this.Text.ReadString(inputState);
                            }
                            else
                            {
                                throw new Exception(nameof(DwfWhipText));
                            }
                        }
                        // Runs for every binary token, including versions below
                        // ExtendedTextMinVersion where no fields were read.
                        this.TransformToLogical(inputState);
                    }
                    break;

                case ObjectKind.Ascii:
                    // ASCII tokens carry only a point and a string, so scoring, bounds and
                    // reserved keep their previous values.
                    this.Position = inputState.ReadPoint();
                    this.Text = new DwfString();
                    this.Text.ReadString(inputState);
                    input.WriteTo(inputState);
                    break;

                default:
                    // Token kinds other than binary and ASCII are rejected with the class name as
                    // the message.
                    throw new Exception(nameof(DwfWhipText));
            }


            this.IsMaterialized = true;
        }

        /// <summary>
        /// A null matrix leaves the object unchanged. Unlike ApplyPointTransform, the font is not
        /// touched here, and bounds are moved with the output state passed along.
        /// </summary>
        internal override void TransformBy(IWhipDataReader output, Matrix43 transform)
        {
            if (transform == null)
            {
                return;
            }

            this.Position = transform.Transform(this.Position);
            if (this.Bounds != null)
            {
                this.Bounds.ApplyTransform(output, transform);
            }
        }

        /// <summary>
        /// The base transform always runs, even for a null matrix, before the early return. After
        /// that, Position, bounds and font are all moved by the same matrix.
        /// </summary>
        internal override void ApplyPointTransform(Matrix43 transform)
        {
            base.ApplyPointTransform(transform);

            if (transform == null)
            {
                return;
            }

            this.Position = transform.Transform(this.Position);
            if (this.Bounds != null)
            {
                this.Bounds.ApplyTransform(transform);
            }
            if (this.Font != null)
            {
                this.Font.Transform(transform);
            }
        }

        /// <summary>
        /// A fresh instance is filled by FillClone, so subclass copying stays in one place.
        /// </summary>
        internal override DwfWhipDrawable Clone()
        {
            DwfWhipText clonedObject = new DwfWhipText();
            this.FillClone(clonedObject);
            return clonedObject;
        }

        /// <summary>
        /// Position, bounds points, reserved positions, font fields and shift point are rebuilt
        /// into new objects. Text, Overscore and Underscore are assigned directly. If the target is
        /// not a DwfWhipText, only the base fields are copied.
        /// </summary>
        protected override void FillClone(DwfWhipDrawable clone)
        {
            base.FillClone(clone);

            DwfWhipText cloneText = clone as DwfWhipText;
            if (cloneText == null)
            {
                return;
            }

            if (this.Position != null)
            {
                cloneText.Position = new DwfWhipLogicalPoint(this.Position.X, this.Position.Y);
            }
            cloneText.Text = this.Text;
            cloneText.Overscore = this.Overscore;
            cloneText.Underscore = this.Underscore;
            if (this.Bounds != null)
            {
                cloneText.Bounds = new DwfWhipTextOptionBounds();
                DwfWhipLogicalPoint[] points = new DwfWhipLogicalPoint[this.Bounds.Points.Length];
                for (int i = 0; i < this.Bounds.Points.Length; i++)
                {
                    points[i] = new DwfWhipLogicalPoint(this.Bounds.Points[i].X, this.Bounds.Points[i].Y);
                }
                cloneText.Bounds.Points = points;
            }
            if (this.Reserved != null)
            {
                cloneText.Reserved = new DwfWhipTextOptionScoring();
                // The array is sized first and then filled index by index, so both arrays hold the
                // same values.
                cloneText.Reserved.SetPositions(new int[this.Reserved.Positions.Length]);

                for (int i = 0; i < this.Reserved.Positions.Length; i++)
                {
                    cloneText.Reserved.Positions[i] = this.Reserved.Positions[i];
                }
            }
            if (this.Font != null)
            {
                // The height and width scale are rebuilt from their values. Rotation, oblique and
                // the remaining settings are passed through the setters.
                cloneText.Font = new Service.DwfWhipFont();
                cloneText.Font.Name = this.Font.Name;
                if (this.Font.Height != null)
                {
                    cloneText.Font.Height = new Service.Font.DwfWhipOptionFontHeight()
                    {
                        Value = this.Font.Height.Value
                    };
                }
                cloneText.Font.Rotation = this.Font.Rotation;
                cloneText.Font.Oblique = this.Font.Oblique;
                cloneText.Font.SetCharSet(this.Font.CharSet);
                cloneText.Font.SetFamily(this.Font.Family);
                if (this.Font.WidthScale != null)
                {
                    Service.Font.DwfWhipOptionFontWidthScale widthScale = new Service.Font.DwfWhipOptionFontWidthScale();
                    widthScale.SetWidthScale(this.Font.WidthScale.Value);
                    cloneText.Font.SetWidthScale(widthScale);
                }
                cloneText.Font.SetFlags(this.Font.Flags);
                cloneText.Font.SetPitch(this.Font.Pitch);
                cloneText.Font.SetStyle(this.Font.Style);
                cloneText.Font.SetExtension(this.Font.GetExtension());
            }
            if (this.ShiftPoint != null)
            {
                cloneText.ShiftPoint = new Vector3D2(this.ShiftPoint.GetX(), this.ShiftPoint.GetY(), this.ShiftPoint.GetZ());
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Both corners are set to the position with zero Z, so the extent of text is a single
        /// point, whatever its string or bounds.
        /// </summary>
        private void CalculateExtents()
        {
            double x = this.Position.X;

            this.minPoint = new Cad3DPoint(x, this.Position.Y, 0);
            this.maxPoint = new Cad3DPoint(x, this.Position.Y, 0);
        }

        /// <summary>
        /// Builds a single-item bundle holding a transformed copy of this text. Only the first
        /// ReferencePair in the attributes is used, and later ones are ignored. Its left part
        /// supplies extrusion settings whose thickness is scaled by the same multiplier as the
        /// font. Its right part supplies the dash pattern. Either part may be missing, giving null.
        /// </summary>
        private EntryBundle CreateEntryBundle(Transform2 transform, object[] attibutes)
        {
            Transform2 baseTransformMatrix = transform == null ? new Transform2() : transform.GetTransformMatrixBase();
            ReferencePair referencePair = null;
            if (attibutes != null)
            {
                foreach (object attibute in attibutes)
                {
                    referencePair = attibute as ReferencePair;
                    if (referencePair != null)
                    {
                        break;
                    }
                }
            }

            float fontHeightMultiplier = this.GetScaleMultiplier(baseTransformMatrix);
            ExtrusionSettings area = referencePair != null && referencePair.GetLeft() != null ?
                new ExtrusionSettings(referencePair.GetLeft().GetThickness() * fontHeightMultiplier, referencePair.GetLeft().GetTransform(), referencePair.GetLeft().GetValues()) : null;
            PrilatroWrapper dashPattern = referencePair != null && referencePair.GetRight() != null ?
                    new PrilatroWrapper(referencePair.GetRight().GetValue()) : null;
            ReferencePair options = new ReferencePair(area, dashPattern);

            // Shift is removed before the base transform, so the offset is taken in untransformed
            // coordinates.
            Vector3D2 point = new Vector3D2(this.Position.X, this.Position.Y);
            if (this.ShiftPoint != null && !this.ShiftPoint.IsZero())
            {
                point -= this.ShiftPoint;
            }
            Vector3D2 transformedPoint = baseTransformMatrix.TransformPoint(point);
            DwfWhipText transformedText = new DwfWhipText();
            transformedText.Position = new DwfWhipLogicalPoint(transformedPoint.GetX(), transformedPoint.GetY());
            // Each bounds point gets the same shift and transform as Position, so the box stays
            // aligned with the anchor.
            if (this.Bounds != null)
            {
                List<DwfWhipLogicalPoint> points = new List<DwfWhipLogicalPoint>();
                foreach (DwfWhipLogicalPoint p in this.Bounds.Points)
                {
                    Vector3D2 pp = new Vector3D2(p.X, p.Y);
                    if (this.ShiftPoint != null && !this.ShiftPoint.IsZero())
                    {
                        pp -= this.ShiftPoint;
                    }
                    Vector3D2 tp = baseTransformMatrix.TransformPoint(pp);
                    points.Add(new DwfWhipLogicalPoint(tp.GetX(), tp.GetY()));
                }
                transformedText.Bounds = new DwfWhipTextOptionBounds() { Points = points.ToArray(), };
            }
            // The font height is replaced by the original height times the scale multiplier,
            // because Whip points carry no scale of their own.
            transformedText.Font = this.Font;
            transformedText.Font.Height = new Service.Font.DwfWhipOptionFontHeight()
            {
                Value = fontHeightMultiplier * this.Font.Height.Value
            };
            transformedText.Overscore = this.Overscore;
            transformedText.Reserved = this.Reserved;
            transformedText.Text = this.Text;
            transformedText.Underscore = this.Underscore;

            // Colour, visibility, layer, line style, weight and transform matrix are copied
            // unchanged. Only geometry and font height differ from the source.
            transformedText.SetRGBColor(this.GetRGBColor());
            transformedText.IsVisible = this.IsVisible;
            transformedText.LayerIndex = this.LayerIndex;
            transformedText.LineStyle = this.LineStyle;
            transformedText.LineWeight = this.LineWeight;
            transformedText.TransformMatrix = this.TransformMatrix;

            ItemGroup item = new ItemGroup(null, false);
            item.SetHandler(transformedText);
            ItemGroup[] material = new ItemGroup[]
            {
                item
            };

            return new EntryBundle(material, options);
        }

        /// <summary>
        /// Gets the text representation.
        /// </summary>
        /// <param name="transform">The transform.</param>
        /// <param name="attibutes">The drawing attributes.</param>
        private CadRecordBase CreateTextEntity(Transform2 transform, object[] attibutes)
        {
            Transform2 baseTransformMatrix = transform == null ? new Transform2() : transform.GetTransformMatrixBase();
            ReferencePair referencePair = null;
            if (attibutes != null)
            {
                foreach (object attibute in attibutes)
                {
                    referencePair = attibute as ReferencePair;
                    if (referencePair != null)
                    {
                        break;
                    }
                }
            }

            // The record is built from the ASCII form of the string, anchored at the shifted and
            // transformed position.
            TextEntityBuilder textBuilder = new TextEntityBuilder();
            textBuilder.DefaultValue = this.Text.AsciiString;

            Vector3D2 point = new Vector3D2(this.Position.X, this.Position.Y);
            if (this.ShiftPoint != null && !this.ShiftPoint.IsZero())
            {
                point -= this.ShiftPoint;
            }
            textBuilder.AlignmentPoint = baseTransformMatrix.TransformPoint(point);

            double sizeMultiplier = this.GetTextSize(baseTransformMatrix);

            // Falls back to the name "Arial" when the font, its name or the name's value is
            // missing.
            string font = this.Font == null || this.Font.Name == null || this.Font.Name.Value == null ?
                    "Arial" : this.Font.Name.Value.AsciiString;

            // The height is the scaled text size times 0.65. For example, a size of 2 gives a
            // height of 1.3.
            textBuilder.TextHeight = (float)sizeMultiplier * 0.65f;
            textBuilder.TextColor = Color.FromArgb(this.GetRGBColor());
            textBuilder.StyleName = font;
            textBuilder.TextRotation = (float)DwfTextRenderer.GetRotation(this);
            textBuilder.SetLayerStyle(referencePair);
            // The label from the renderer's layout overrides the font name only when a layout is
            // returned. Otherwise StyleName alone carries the font.
            TextLayout5 textLayout = DwfTextRenderer.CreateFontForText(null, this);
            if (textLayout != null)
            {
                textBuilder.FontName = textLayout.ResolveLabel();
            }
            return textBuilder;
        }
        /// <summary>
        /// Prefers a positive font height times the scale multiplier. With no usable height, it
        /// transforms the bounds points and takes the height of their box from DwfTextRenderer.
        /// With neither, it returns 0, which both CanCreate thresholds reject.
        /// </summary>
        private float GetTextSize(Transform2 baseTransformMatrix)
        {
            float scale = this.GetScaleMultiplier(baseTransformMatrix);

            if (this.Font != null)
            {
                if (this.Font.Height != null && this.Font.Height.Value > 0)
                {
                    return (float)(this.Font.Height.Value * scale);
                }
            }
            //If the Font.Height isn't defined, we can try to calculate text size
            if (Bounds != null)
            {
                // Calculate height through points
                List<DwfWhipLogicalPoint> points = new List<DwfWhipLogicalPoint>();
                // The bounds path transforms points without subtracting ShiftPoint, because only
                // the height is needed and an offset does not change it.
                foreach (DwfWhipLogicalPoint p in this.Bounds.Points)
                {
                    Vector3D2 pp = baseTransformMatrix.TransformPoint(new Vector3D2(p.X, p.Y));
                    points.Add(new DwfWhipLogicalPoint(pp.GetX(), pp.GetY()));
                }

                return DwfTextRenderer.GetTextBounds(new DwfWhipTextOptionBounds() { Points = points.ToArray() }).GetHeight();
            }
            return 0;
        }
        private float GetScaleMultiplier(Transform2 baseTransformMatrix)
        {
            // Whip does not support scale transformations, but Cad does.
            // We have to take these scale transformations into account.
            double x1 = baseTransformMatrix.GetM11();
            // The lengths of the two matrix columns give the scale along each axis. With M11 = 2,
            // M21 = 0, M12 = 0 and M22 = 3, the results are 2 and 3, and the method returns 2. A
            // pure 90 degree rotation gives 1 for both.
            double x2 = baseTransformMatrix.GetM12();
            double y1 = baseTransformMatrix.GetM21();
            double y2 = baseTransformMatrix.GetM22();
            double sizeMultiplierX = Math.Sqrt(x1 * x1 + y1 * y1);
            double sizeMultiplierY = Math.Sqrt(x2 * x2 + y2 * y2);
            // The lowest multiplier is used.
            float sizeMultiplier = (float)Math.Min(sizeMultiplierX, sizeMultiplierY);
            return sizeMultiplier;
        }
        #endregion
    }
}
