/*
 * Turns workbook document properties into an indented markup document, does arithmetic on
 * three-coordinate values built from field elements, loads a colour palette from a binary stream,
 * and draws a preset block-arc shape. MetadataExporter reads the workbook's property set through
 * its BuildContext and writes one root element of child elements. It writes nothing at all if
 * cancellation was already requested. RationalFraction methods combine X, L and a single Z
 * coordinate and call each other, so Divide can fall back to Negate followed by Add. PaletteTable
 * returns entries only after Load has run, and PresetShapePainter merges shape adjustments over
 * built-in defaults before building the drawing geometry.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

/// <summary>
/// Writes the property part in one pass per call; both fields are set once in the constructor and
/// only read afterwards.
/// </summary>
internal sealed class MetadataExporter : WriterBase3 {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Tracked]
        private Workbook workbook;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Tracked]
        private BuildContext context;

        /// <summary>
        /// Keeps the context's workbook in a field so WriteMetadata reaches the properties and
        /// worksheets without going back through the context each time.
        /// </summary>
        internal MetadataExporter(BuildContext context) {
            this.context = context;
            this.workbook = context.Workbook;
        }

        /// <summary>
        /// Emits the document start, the root element and two namespace declarations, then the
        /// property elements in a fixed order, and closes with EndElement, Finish and EndDocument;
        /// the early cancellation return leaves the stream untouched.
        /// </summary>
        internal override void WriteMetadata(MarkupWriter stream) {
            if (this.workbook.CancellationChecker.IsCancellationRequested()) {
                return;
            }
            stream.StartDocument(true);
            stream.SetIndented(true);
            stream.StartElement(StringPool.Lookup(-188008524));
            stream.WriteNamespace(StringPool.Lookup(-187696177), (string)null, this.context.Namespaces.GetPrimary());
            stream.WriteNamespace(StringPool.Lookup(-187696177), StringPool.Lookup(-188021697), (string)null, this.context.Namespaces.GetSecondary());
            DocumentProperties2 propertySet = this.workbook.GetWorksheets().GetDocumentProperties();
            // A null or empty value is replaced by a pooled default, so this element is always
            // written.
            string author = propertySet.TextThirteen();
            if (string.IsNullOrEmpty(author)) {
                author = StringPool.Lookup(-188021754);
            }
            stream.WriteElement(StringPool.Lookup(-188021732), author);
            // The pooled default is kept unless the stored string has a dot and a leading integer
            // of at least 12: "14.0300" splits at index 2 and 14 >= 12, so it is used; "11.5", or
            // "12" with no dot, keep the default. A non-numeric prefix makes int.Parse throw.
            string appVersion = StringPool.Lookup(-188021522);
            if (propertySet.Contains(StringPool.Lookup(-187871018))) {
                string value = propertySet[StringPool.Lookup(-187871018)].ToString();
                int index = value.IndexOf('.');
                if (index != -1) {
                    if (int.Parse(value.Substring(0, index)) >= 12) {
                        appVersion = value;
                    }
                }
            }
            if (string.IsNullOrEmpty(appVersion)) {
                appVersion = StringPool.Lookup(-188021522);
            }
            stream.WriteElement(StringPool.Lookup(-188021508), appVersion);
            stream.WriteElement(StringPool.Lookup(-188021553), ColorCodec.FormatNumber(propertySet.IntSeven()));

            // Boolean properties are written only when the set contains their key, and the flag
            // picks one of two pooled strings.
            if (propertySet.Contains(StringPool.Lookup(-188021543))) {
                stream.WriteElement(StringPool.Lookup(-188021543), (propertySet.FlagOne()) ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341));
            }

            // When active, writes two nested blocks: the first holds two fixed entries, and the
            // second lists every worksheet name in enumeration order, with the sheet count written
            // both as an element and as an attribute.
            if (propertySet.isActive) {
                stream.StartElement(StringPool.Lookup(-188021591));
                stream.StartElement(StringPool.Lookup(-188021574));
                stream.WriteAttribute(StringPool.Lookup(-187747342), StringPool.Lookup(-187711090));
                stream.WriteAttribute(StringPool.Lookup(-188021622), StringPool.Lookup(-188021605));
                stream.StartElement(StringPool.Lookup(-188020887));
                stream.WriteElement(StringPool.Lookup(-188020872), StringPool.Lookup(-188020919));
                stream.EndElement();
                stream.StartElement(StringPool.Lookup(-188020887));
                stream.WriteElement(StringPool.Lookup(-188020904), ColorCodec.FormatNumber(this.workbook.GetWorksheets().Count));
                stream.EndElement();
                stream.EndElement();
                stream.EndElement();
                stream.StartElement(StringPool.Lookup(-188020948));
                stream.StartElement(StringPool.Lookup(-188021574));
                stream.WriteAttribute(StringPool.Lookup(-187747342), ColorCodec.FormatNumber(this.workbook.GetWorksheets().Count));
                stream.WriteAttribute(StringPool.Lookup(-188021622), StringPool.Lookup(-188020936));
                foreach (Worksheet3 sheet in this.workbook.GetWorksheets()) {
                    stream.WriteElement(StringPool.Lookup(-188020872), sheet.GetName());
                }
                stream.EndElement();
                stream.EndElement();
            }
            stream.WriteElement(StringPool.Lookup(-188020980), propertySet.TextSixteen());
            stream.WriteElement(StringPool.Lookup(-187870990), propertySet.TextTwelve());
            stream.WriteElement(StringPool.Lookup(-187871040), propertySet.TextEight());
            // Counts are emitted only when positive, so zero or negative values leave their
            // element out entirely.
            if (propertySet.IntSix() > 0) {
                stream.WriteElement(StringPool.Lookup(-188020963), ColorCodec.FormatNumber(propertySet.IntSix()));
            }
            if (propertySet.IntEight() > 0) {
                stream.WriteElement(StringPool.Lookup(-188020767), ColorCodec.FormatNumber(propertySet.IntEight()));
            }
            if (propertySet.IntTwo > 0) {
                stream.WriteElement(StringPool.Lookup(-188020747), ColorCodec.FormatNumber(propertySet.IntTwo));
            }
            if (propertySet.IntFour > 0) {
                stream.WriteElement(StringPool.Lookup(-188020796), ColorCodec.FormatNumber(propertySet.IntFour));
            }
            if (propertySet.IntFive > 0) {
                stream.WriteElement(StringPool.Lookup(-188020792), ColorCodec.FormatNumber(propertySet.IntFive));
            }
            // The value is scaled by 60 and truncated toward zero: 1.5 gives 90, but 0.01 gives
            // 0.6 and is written as 0 even though the input passed the positive check.
            if (propertySet.NumberOne() > 0d) {
                stream.WriteElement(StringPool.Lookup(-188020773), ColorCodec.FormatNumber((int)(propertySet.NumberOne() * 60d)));
            }
            if (propertySet.IntThree > 0) {
                stream.WriteElement(StringPool.Lookup(-188020821), ColorCodec.FormatNumber(propertySet.IntThree));
            }
            // Skipped when the key is missing or the stored text is empty.
            if (propertySet.Contains(StringPool.Lookup(-188020852)) && propertySet.TextNine() != string.Empty) {
                stream.WriteElement(StringPool.Lookup(-188020852), propertySet.TextNine());
            }
            if (propertySet.Contains(StringPool.Lookup(-188020840))) {
                stream.WriteElement(StringPool.Lookup(-188020840), ((propertySet.FlagTwo()) ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341)));
            }
            if (propertySet.Contains(StringPool.Lookup(-188021132))) {
                stream.WriteElement(StringPool.Lookup(-188021132), ((propertySet.FlagFour()) ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341)));
            }
            if (propertySet.Contains(StringPool.Lookup(-188021180))) {
                stream.WriteElement(StringPool.Lookup(-188021180), ((propertySet.FlagThree()) ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341)));
            }

            // Closes the root element opened at the start; every StartElement between must be
            // matched for this to close the right one.
            stream.EndElement();
            stream.Finish();
            stream.EndDocument();
        }
    }
internal sealed partial class RationalFraction : NumericBase {
        /// <summary>
        /// Passes null as the first constructor argument together with the affine X and Y, so the
        /// copy is built from those two values only.
        /// </summary>
        protected override IPoint CreateCopy() {
            return new RationalFraction(null, this.GetAffineX(), this.GetAffineY());
        }

        /// <summary>
        /// Computes (L + X)·X, divided by Z unless Z is one; an infinity point or a zero X returns
        /// L unchanged.
        /// </summary>
        public override FieldElement2 Remainder() {
            FieldElement2 x = this.RawX();
            FieldElement2 l = this.RawY();

            if (this.IsInfinity() || x.IsZero()) {
                return l;
            }

            FieldElement2 y = l.Add(x).Multiply(x);
            FieldElement2 z = this.RawZ()[0];
            if (!(z.IsOne())) {
                y = y.Divide(z);
            }
            return y;
        }

        /// <summary>
        /// False when X is zero; otherwise true exactly when TestBitZero gives different answers
        /// for L and X.
        /// </summary>
        protected internal override bool IsSingular() {
            FieldElement2 x = this.RawX();
            if (x.IsZero()) {
                return false;
            }
            return !(this.RawY().TestBitZero() == x.TestBitZero());
        }

        /// <summary>
        /// Each side's X and L are multiplied by the other side's Z (skipped when that Z is one),
        /// so sumU and sumS compare both points at a common scale; zero sumU with zero sumS returns
        /// Negate of this, and zero sumU alone returns infinity.
        /// </summary>
        public override IPoint Add(IPoint other) {
            if (this.IsInfinity()) {
                return other;
            }

            if (other.IsInfinity()) {
                return this;
            }

            FieldElement2 x3;
            FieldContext curve = this.GetContext();
            FieldElement2 x1 = this.RawX();
            FieldElement2 x2 = other.RawX();
            // A zero-X left side swaps the operands so the code below always has a nonzero X1; two
            // zero-X points give infinity.
            if (x1.IsZero()) {
                if (x2.IsZero()) {
                    return curve.GetInfinity();
                }
                return other.Add(this);
            }

            FieldElement2 l1 = this.RawY();
            FieldElement2 z1 = this.RawZ()[0];
            FieldElement2 l2 = other.RawY();
            FieldElement2 z2 = other.RawZ()[0];

            bool z1IsOne = z1.IsOne();
            FieldElement2 u2 = x2;
            FieldElement2 s2 = l2;

            if (!(z1IsOne)) {
                u2 = u2.Multiply(z1);
                s2 = s2.Multiply(z1);
            }

            bool z2IsOne = z2.IsOne();
            FieldElement2 u1 = x1;
            FieldElement2 s1 = l1;

            if (!(z2IsOne)) {
                u1 = u1.Multiply(z2);
                s1 = s1.Multiply(z2);
            }

            FieldElement2 sumS = s1.Add(s2);
            FieldElement2 sumU = u1.Add(u2);
            if (sumU.IsZero()) {
                if (sumS.IsZero()) {
                    return this.Negate();
                }
                return curve.GetInfinity();
            }

            FieldElement2 l3;
            FieldElement2 z3;
            // A zero-X right side is handled on the normalized form of this point, and the result
            // gets Z set to one.
            if (x2.IsZero()) {
                IPoint normalized = this.Normalize();

                x1 = normalized.GetX();

                FieldElement2 y1 = normalized.Remainder();

                FieldElement2 slope = y1.Add(l2).Divide(x1);

                x3 = slope.Square().Add(slope).Add(x1).AddOne();

                // A zero result X yields the point whose second coordinate is the square root of
                // the context's B coefficient, instead of dividing by x3 on the next line.
                if (x3.IsZero()) {
                    return new RationalFraction(curve, x3, curve.GetCoefficientB().Sqrt(), this.IsCompressed());
                }

                l3 = slope.Multiply(x1.Add(x3)).Add(x3).Add(y1).Divide(x3).Add(x3);

                z3 = curve.FromNumber(BigNumber2.One);
            } else {

                // General branch: x3 = (sumS·u1)·(sumS·u2) and z3 = sumS·sumU²·z2·z1, with each Z
                // factor skipped when it is one.
                sumU = sumU.Square();
                FieldElement2 au1 = sumS.Multiply(u1);
                FieldElement2 au2 = sumS.Multiply(u2);
                x3 = au1.Multiply(au2);
                // Same zero-X result as the other branch.
                if (x3.IsZero()) {
                    return new RationalFraction(curve, x3, curve.GetCoefficientB().Sqrt(), this.IsCompressed());
                }

                FieldElement2 abz2 = sumS.Multiply(sumU);
                if (!(z2IsOne)) {
                    abz2 = abz2.Multiply(z2);
                }

                l3 = au2.Add(sumU).SquarePlusProduct(abz2, l1.Add(z1));

                z3 = abz2;
                if (!(z1IsOne)) {
                    z3 = z3.Multiply(z1);
                }
            }

            return new RationalFraction(curve, x3, l3, new FieldElement2[] { z3 }, this.IsCompressed());
        }

        /// <summary>
        /// Infinity is returned as is, and zero X gives infinity. Otherwise t = L² + L·Z + Z², X3 =
        /// t² and Z3 = t·Z² (just t when Z is one); a zero t gives the B square-root point.
        /// </summary>
        public override IPoint Negate() {
            if (this.IsInfinity()) {
                return this;
            }

            FieldContext curve = this.GetContext();
            FieldElement2 x1 = this.RawX();
            if (x1.IsZero()) {
                return curve.GetInfinity();
            }

            FieldElement2 l1 = this.RawY();
            FieldElement2 z1 = this.RawZ()[0];
            bool z1IsOne = z1.IsOne();
            FieldElement2 l1z1 = z1IsOne ? l1 : l1.Multiply(z1);
            FieldElement2 z1Sq = z1IsOne ? z1 : z1.Square();

            FieldElement2 t = l1.Square().Add(l1z1).Add(z1Sq);
            if (t.IsZero()) {
                return new RationalFraction(curve, t, curve.GetCoefficientB().Sqrt(), this.IsCompressed());
            }

            FieldElement2 x3 = t.Square();
            FieldElement2 z3 = z1IsOne ? t : t.Multiply(z1Sq);
            FieldElement2 l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SquarePlusProduct(t, l1z1).Add(x3).Add(z3);
            return new RationalFraction(curve, x3, l3, new FieldElement2[] { z3 }, this.IsCompressed());
        }

        /// <summary>
        /// Infinity on this side returns other, infinity on the other side returns Negate of this,
        /// and a zero X here returns other. The combined formula runs only when other has nonzero X
        /// and Z equal to one; otherwise the result is Negate().Add(other).
        /// </summary>
        public override IPoint Divide(IPoint other) {
            if (this.IsInfinity()) {
                return other;
            }

            if (other.IsInfinity()) {
                return this.Negate();
            }

            FieldContext curve = this.GetContext();
            FieldElement2 x1 = this.RawX();
            if (x1.IsZero()) {
                return other;
            }

            FieldElement2 x2 = other.RawX();
            FieldElement2 z2 = other.RawZ()[0];
            if (x2.IsZero() || !(z2.IsOne())) {
                return this.Negate().Add(other);
            }

            FieldElement2 l1 = this.RawY();
            FieldElement2 z1 = this.RawZ()[0];
            FieldElement2 l2 = other.RawY();
            FieldElement2 x1Sq = x1.Square();
            FieldElement2 l1Sq = l1.Square();
            FieldElement2 z1Sq = z1.Square();
            FieldElement2 l1z1 = l1.Multiply(z1);
            FieldElement2 t = z1Sq.Add(l1Sq).Add(l1z1);
            FieldElement2 a = l2.Multiply(z1Sq).Add(l1Sq).MultiplyPlusProduct(t, x1Sq, z1Sq);
            FieldElement2 x2z1Sq = x2.Multiply(z1Sq);
            FieldElement2 b = x2z1Sq.Add(t).Square();
            // A zero b with a zero a returns other.Negate(), a zero b alone returns infinity, and
            // a zero a alone returns the B square-root point, so x3 and z3 below never start from
            // zero a or b.
            if (b.IsZero()) {
                if (a.IsZero()) {
                    return other.Negate();
                }
                return curve.GetInfinity();
            }

            if (a.IsZero()) {
                return new RationalFraction(curve, a, curve.GetCoefficientB().Sqrt(), this.IsCompressed());
            }

            FieldElement2 x3 = a.Square().Multiply(x2z1Sq);
            FieldElement2 z3 = a.Multiply(b).Multiply(z1Sq);
            FieldElement2 l3 = a.Add(b).Square().MultiplyPlusProduct(t, l2.AddOne(), z3);
            return new RationalFraction(curve, x3, l3, new FieldElement2[] { z3 }, this.IsCompressed());
        }

        /// <summary>
        /// Keeps X and Z and replaces L with L + Z; infinity and zero-X points are returned as they
        /// are.
        /// </summary>
        public override IPoint Reciprocal() {
            if (this.IsInfinity()) {
                return this;
            }

            FieldElement2 x = this.RawX();
            if (x.IsZero()) {
                return this;
            }

            FieldElement2 l = this.RawY();
            FieldElement2 z = this.RawZ()[0];
            return new RationalFraction(this.GetContext(), x, l.Add(z), new FieldElement2[] { z }, this.IsCompressed());
        }
    }
/// <summary>
/// Holds a 32-bit header and the colour entries read from a PaletteStream; the same header is what
/// GetFlags returns and what SetRotation overwrites.
/// </summary>
internal sealed class PaletteTable : IRotationSource
    {
        private ColorSettings[] entries;

        private uint header;

        internal void Load(PaletteStream reader)
        {
            // Reads in this order: a UInt32 header, an Int16 that is discarded, an Int16 entry
            // count, then four bytes per entry; a count of 3 consumes 4 + 2 + 2 + 12 = 20 bytes. A
            // negative count makes the array allocation throw OverflowException.
            this.header = reader.ReadUInt32();
            reader.ReadInt16();
            short count = reader.ReadInt16();
            this.entries = new ColorSettings[count];
            for (int i = 0; i < count; i++)
            {
                this.entries[i] = new ColorSettings();
                // Each entry's four bytes go to component A, B and C, then the fill flags, in
                // stream order.
                this.entries[i].SetComponentA(reader.ReadByte());
                this.entries[i].SetComponentB(reader.ReadByte());
                this.entries[i].SetComponentC(reader.ReadByte());
                this.entries[i].SetFill((EntryFlags)reader.ReadByte());
            }
        }

        public uint GetFlags()
        {
            return this.header;
        }

        public void SetRotation(uint value)
        {
            this.header = value;
        }

        /// <summary>
        /// Reports the palette kind whatever the header holds.
        /// </summary>
        ItemKind6 IRotationSource.GetRotation()
        {
            return ItemKind6.Palette;
        }

        /// <summary>
        /// Returns the stored array itself rather than a copy, and null before Load has run.
        /// </summary>
        internal ColorSettings[] GetEntries()
        {
            return this.entries;
        }
    }
/// <summary>
/// Draws a block-arc preset through ShapeDrawing, using static path tables and eight adjustment
/// values.
/// </summary>
internal sealed class PresetShapePainter : ShapeBase2
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly System.Drawing.Point[] vertices;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ushort[] segmentCommands;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly System.Drawing.Point[] connectionPoints;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly SegmentType[] segmentTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] adjustValues;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Guide[] guides;

        /// <summary>
        /// Saves the canvas state first and restores it last, so the antialiasing set here and
        /// changes made while drawing shape and text are undone for later drawing.
        /// </summary>
        internal override void Render()
        {
            // Bounds are cast to int, truncating toward zero (a left of 10.7 becomes 10), and
            // realBounds is built from those truncated values.
            int x = (int)RenderContext.GetLeft();
            int y = (int)RenderContext.GetTop();
            int width = (int)RenderContext.GetWidth();
            int height = (int)RenderContext.GetHeight();
            RectangleF realBounds = new RectangleF((float)x, (float)y, (float)width, (float)height);
            GraphicsState state = Canvas3.SaveState();
            Canvas3.SetSmoothing(SmoothingMode.AntiAlias, true);

            ArrayList adjValues1 = RenderContext.Geometry.Adjustments;
            // Defaults for the eight adjustments; entries with ids 327 through 334 override them
            // one to one, and if an id repeats, the last entry in the list wins because the loop
            // keeps assigning.
            int dxTop = 23400;
            int dyTop = 24400;
            int dxBottom = 25200;
            int dy1Bottom = 21600;
            int dy2Bottom = 25200;
            int dxLeft = 4050;
            int dyRight = 23400;
            int dyLeft = 4050;

            if (RenderContext.Geometry.Adjustments.Count > 0)
            {
                foreach (ShapeAdjustment v in adjValues1)
                {
                    if (v.GetId() == 327)
                    {
                        dxTop = System.Convert.ToInt32(v.GetValue());
                    }
                    if (v.GetId() == 328)
                    {
                        dyTop = System.Convert.ToInt32(v.GetValue());
                    }
                    if (v.GetId() == 329)
                    {
                        dxBottom = System.Convert.ToInt32(v.GetValue());
                    }
                    if (v.GetId() == 330)
                    {
                        dy1Bottom = System.Convert.ToInt32(v.GetValue());
                    }
                    if (v.GetId() == 331)
                    {
                        dy2Bottom = System.Convert.ToInt32(v.GetValue());
                    }
                    if (v.GetId() == 332)
                    {
                        dxLeft = System.Convert.ToInt32(v.GetValue());
                    }
                    if (v.GetId() == 333)
                    {
                        dyRight = System.Convert.ToInt32(v.GetValue());
                    }
                    if (v.GetId() == 334)
                    {
                        dyLeft = System.Convert.ToInt32(v.GetValue());
                    }
                }
                // Order is positional, so moving an item changes which value each index of the
                // geometry's adjustment array holds.
                this.adjustValues = new int[] { dxTop, dyTop, dxBottom, dy1Bottom, dy2Bottom, dxLeft, dyRight, dyLeft };
            }
            
            ShapeGeometry3 path1 = new ShapeGeometry3(vertices, segmentCommands, segmentTypes, this.adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, connectionPoints);
            // An empty fill is set to white on the render context itself before its colour is read
            // for the drawing.
            if (RenderContext.GetFill().IsEmpty())
            {
                RenderContext.GetFill().SetColor(Color.White);
            }
            ShapeDrawing msoDrawing = new ShapeDrawing(ShapeKind5.BlockArc, x, y, width, height, RenderContext.GetLine().GetColor(), RenderContext.GetLine().GetWidth(), RenderContext.GetFill().GetColor(), path1);
            msoDrawing.SetRotation((float)RenderContext.GetRotation());
            msoDrawing.Draw(Canvas3, RenderContext, realBounds);
            // Text is drawn after the shape so it sits on top, and before the saved canvas state
            // is restored.
            base.RenderText();
            Canvas3.RestoreState(state);
        }
    }
