/*
 * Gathers several independent internal types of the spreadsheet engine: arithmetic on 521-bit
 * numbers held in 17 uint limbs, a sized container of drawable elements, helpers that turn cell
 * content or a string into drawings and text layouts, an encodable pair of a type node and an
 * optional value, a text value used by formula evaluation and sorting, a fixed-layout binary
 * record, and a document wrapper that loads a workbook and saves it with optional password
 * handling. The types share no state with each other; each class keeps its own fields or works
 * only on arrays the caller passes in. Several of the field arithmetic methods end with the same
 * compare, correct and mask step that keeps limb 16 within 9 bits.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;

        /// <summary>
        /// Arithmetic on 521-bit numbers stored as 17 uint limbs, low limb first: limbs 0 to 15
        /// carry 512 bits and limb 16 carries the remaining 9, which is why results are masked with
        /// 511. Methods write into an output array the caller supplies, and products go through a
        /// 33-limb scratch array before Reduce folds them back to 17 limbs.
        /// </summary>
        internal sealed class P521Field
        {
                /// <summary>
                /// Modulus that results are compared against when deciding whether a final
                /// correction is needed; it has the same 17-limb layout as the operands.
                /// </summary>
                internal static readonly uint[] Prime;

                /// <summary>
                /// Adds a and b into e. The low 16 limbs are combined by ShiftOps.ypr, and the
                /// value it returns is added to the two top limbs to form the new limb 16 before
                /// correction.
                /// </summary>
                public static void Add(uint[] a, uint[] b, uint[] e)
                {
                        uint num = ShiftOps.ypr(16, a, b, e) + a[16] + b[16];
                        // A top limb above 511 means the sum passed 521 bits; a top limb of
                        // exactly 511 triggers the correction only when the comparison with Prime
                        // in ypw holds. For example top limbs 300 and 250 plus 1 from the low
                        // limbs give 551, which is above 511.
                        bool flag = num > 511u || (num == 511u && ShiftOps.ypw(16, e, P521Field.Prime));
                        if (flag)
                        {
                                // After ypt adjusts the low limbs, the mask keeps only the 9 valid
                                // bits of the top limb; in the example 551 & 511 leaves 39.
                                num += ShiftOps.ypt(16, e);
                                num &= 511u;
                        }
                        e[16] = num;
                }

                /// <summary>
                /// Same steps as Add but the result overwrites b, with ShiftOps.yps doing the
                /// low-limb work, so the old contents of b are lost.
                /// </summary>
                public static void AddInPlace(uint[] a, uint[] b)
                {
                        uint num = ShiftOps.yps(16, a, b) + a[16];
                        bool flag = num > 511u || (num == 511u && ShiftOps.ypw(16, b, P521Field.Prime));
                        if (flag)
                        {
                                num += ShiftOps.ypt(16, b);
                                num &= 511u;
                        }
                        b[16] = num;
                }

                /// <summary>
                /// Reads 521 bits of the BigNumber2 into the 17-limb form and compares the result
                /// with Prime; when ypw reports that the comparison holds, the array is passed once
                /// more to ypw before being returned.
                /// </summary>
                public static uint[] Decode(BigNumber2 a)
                {
                        uint[] array = ShiftOps.ypr(521, a);
                        bool flag2 = ShiftOps.ypw(17, array, P521Field.Prime);
                        bool flag3 = flag2;
                        if (flag3)
                        {
                                ShiftOps.ypw(17, array);
                        }
                        return array;
                }

                /// <summary>
                /// Halves a into b without a division: the low 16 limbs are shifted by ShiftOps.ypr
                /// with the top limb passed in, and the top limb itself is shifted right by one.
                /// </summary>
                public static void Halve(uint[] a, uint[] b)
                {
                        uint num = a[16];
                        uint num2 = ShiftOps.ypr(16, a, num, b);
                        // num2 >> 23 moves bit 31 of the returned word to bit 8, the highest of
                        // the 9 bits the top limb holds, so a bit returned in position 31 ends up
                        // as the top bit of the 521-bit value.
                        b[16] = (num >> 1 | num2 >> 23);
                }

                /// <summary>
                /// Multiplies then reduces; the scratch array has 33 limbs because two 521-bit
                /// operands give a product of up to 1042 bits, and 33 × 32 = 1056 is the first
                /// multiple of 32 that holds it.
                /// </summary>
                public static void MultiplyReduce(uint[] a, uint[] b, uint[] e)
                {
                        uint[] array = ShiftOps.ypr(33);
                        P521Field.MultiplyRaw(a, b, array);
                        P521Field.Reduce(array, e);
                }

                /// <summary>
                /// Writes the negation of a into b. When ShiftOps.ypv reports its condition on a, b
                /// is handled by ypw alone; otherwise the result is derived from Prime and a by the
                /// four-argument ypv.
                /// </summary>
                public static void Negate(uint[] a, uint[] b)
                {
                        bool flag = ShiftOps.ypv(17, a);
                        bool flag2 = flag;
                        if (flag2)
                        {
                                ShiftOps.ypw(17, b);
                        }
                        else
                        {
                                ShiftOps.ypv(17, P521Field.Prime, a, b);
                        }
                }

                /// <summary>
                /// Folds a 33-limb product in a down to 17 limbs in b. Bit 521 sits at bit 9 of
                /// limb 16 (16 × 32 + 9 = 521), so the high part is read from limb 16 onward with a
                /// shift of 9 and added to the low 521 bits.
                /// </summary>
                public static void Reduce(uint[] a, uint[] b)
                {
                        // Limb 32 is read on its own because the shifted high part ends inside it;
                        // its bits above the ninth join the top-limb total through num >> 9.
                        uint num = a[32];
                        uint num2 = ShiftOps.ypr(16, a, 16, 9, num, b, 0) >> 23;
                        num2 += num >> 9;
                        // The low 16 limbs of the product are added last, and every carry
                        // collected so far lands in num2, which becomes the new top limb after the
                        // usual correction.
                        num2 += ShiftOps.ypr(16, a, b);
                        bool flag = num2 > 511u || (num2 == 511u && ShiftOps.ypw(16, b, P521Field.Prime));
                        if (flag)
                        {
                                num2 += ShiftOps.ypt(16, b);
                                num2 &= 511u;
                        }
                        b[16] = num2;
                }

                /// <summary>
                /// Brings an array whose top limb may hold more than 9 bits back into range in
                /// place: the excess num &gt;&gt; 9 is added into the low limbs and num &amp; 511
                /// stays as the top. For a top limb of 1030, 1030 &gt;&gt; 9 = 2 is folded in and
                /// 1030 &amp; 511 = 6 remains before the correction check.
                /// </summary>
                public static void Normalize(uint[] a)
                {
                        uint num = a[16];
                        uint num2 = ShiftOps.yps(16, num >> 9, a) + (num & 511u);
                        bool flag = num2 > 511u || (num2 == 511u && ShiftOps.ypw(16, a, P521Field.Prime));
                        if (flag)
                        {
                                num2 += ShiftOps.ypt(16, a);
                                num2 &= 511u;
                        }
                        a[16] = num2;
                }

                /// <summary>
                /// Squares a into b through SquareRaw and Reduce, allocating a fresh 33-limb
                /// scratch array on each call.
                /// </summary>
                public static void Square(uint[] a, uint[] b)
                {
                        uint[] array = ShiftOps.ypr(33);
                        P521Field.SquareRaw(a, array);
                        P521Field.Reduce(array, b);
                }

                /// <summary>
                /// Squares a into e b times, reusing one scratch array. The first squaring always
                /// runs and the loop adds b − 1 more, so b = 3 gives three squarings and any b of 1
                /// or less gives exactly one. Later rounds read from e, so a is not read after the
                /// first step.
                /// </summary>
                public static void SquareRepeated(uint[] a, int b, uint[] e)
                {
                        uint[] array = ShiftOps.ypr(33);
                        P521Field.SquareRaw(a, array);
                        P521Field.Reduce(array, e);
                        while (--b > 0)
                        {
                                P521Field.SquareRaw(e, array);
                                P521Field.Reduce(array, e);
                        }
                }

                /// <summary>
                /// Subtracts b from a into e using signed arithmetic on the top limb. For top limbs
                /// 5 and 7 the uint difference cast to int is −2; with the value returned for the
                /// low limbs added, a negative total means the result went below zero and needs the
                /// correction.
                /// </summary>
                public static void Subtract(uint[] a, uint[] b, uint[] e)
                {
                        int num = ShiftOps.ypv(16, a, b, e) + (int)(a[16] - b[16]);
                        bool flag = num < 0;
                        if (flag)
                        {
                                // The value returned by ShiftOps.yps is added to the negative
                                // total and the mask keeps 9 bits; num is an int here, so the mask
                                // is the int 511.
                                num += ShiftOps.yps(16, e);
                                num &= 511;
                        }
                        e[16] = (uint)num;
                }

                /// <summary>
                /// Doubles a into b. num &lt;&lt; 23 moves bit 8 of the top limb, the highest bit
                /// of the value, to bit 31 so the call on the low limbs receives it; num &lt;&lt; 1
                /// shifts the top limb and the mask drops the bit pushed past 9 bits. For a top
                /// limb of 256, 256 &lt;&lt; 1 = 512 and 512 &amp; 511 = 0, while bit 8 travels
                /// into the low limbs.
                /// </summary>
                public static void Double(uint[] a, uint[] b)
                {
                        uint num = a[16];
                        uint num2 = ShiftOps.yps(16, a, num << 23, b) | num << 1;
                        b[16] = (num2 & 511u);
                }

                /// <summary>
                /// Multiplies two 17-limb values into the 33-limb array e: jmm.bxzr handles the low
                /// limbs, then the terms involving the top limbs are added from limb 16 onward and
                /// their final total stored in e[32].
                /// </summary>
                protected static void MultiplyRaw(uint[] a, uint[] b, uint[] e)
                {
                        jmm.bxzr(a, b, e);
                        uint num = a[16];
                        uint num2 = b[16];
                        // The top-limb product fits in a uint because each top limb is at most 511
                        // when in range, and 511 × 511 = 261121.
                        e[32] = ShiftOps.ypr(16, num, b, num2, a, e, 16) + num * num2;
                }

                /// <summary>
                /// Squaring counterpart of MultiplyRaw, writing a 33-limb result into b.
                /// </summary>
                protected static void SquareRaw(uint[] a, uint[] b)
                {
                        jmm.bxzr(a, b);
                        uint num = a[16];
                        // The cross terms between the top limb and the low limbs appear twice in a
                        // square, so the top limb is doubled once here instead of those terms
                        // being added twice.
                        uint num2 = num << 1;
                        b[32] = ShiftOps.yps(16, num2, a, 0, b, 16) + num * num;
                }
        }

    /// <summary>
    /// Drawable container with a fixed size plus marked and visible flags; its children are reached
    /// through the base class.
    /// </summary>
    internal sealed class SizedBlock : GraphicNode
    {
        private bool marked;
        private System.Drawing.SizeF size;
        private bool visible;
        public SizedBlock(SizeF a)
        {
            size = a;
        }

        public SizeF Size()
        {
            return size;
        }
        public void Size(SizeF a)
        {
            size = a;
        }

        public float Width()
        {
            return size.Width;
        }
        public float Height()
        {
            return size.Height;
        }
        /// <summary>
        /// Width rounded to an int by UnitConverter2.bqzu; RoundedHeight does the same for the
        /// height.
        /// </summary>
        public int RoundedWidth()
        {
            return UnitConverter2.bqzu((double)Width());
        }
        public int RoundedHeight()
        {
            return UnitConverter2.bqzu((double)Height());
        }
        /// <summary>
        /// VisitBegin runs before base.Accept and VisitEnd after it, so a visitor sees this block
        /// open before anything the base traversal visits and close after it.
        /// </summary>
        public override void Accept(ReportVisitor a)
        {
            a.VisitBegin(this);
            base.Accept(a);
            a.VisitEnd(this);
        }
        /// <summary>
        /// Returns true only for TextElement, ShapeElement4, DrawingGroup, ImageElement and
        /// NoteShape; every other drawable, including null, gives false.
        /// </summary>
        protected override bool IsAtomic(IDrawable a)
        {
            if (a is TextElement)
            {
                return true;
            }
            if (a is ShapeElement4)
            {
                return true;
            }
            if (a is DrawingGroup)
            {
                return true;
            }
            if (a is ImageElement)
            {
                return true;
            }
            if (a is NoteShape)
            {
                return true;
            }
            return false;
        }
        internal bool Marked()
        {
            return marked;
        }
        internal void Marked(bool a)
        {
            marked = a;
        }
        public bool Visible()
        {
            return visible;
        }
        public void Visible(bool a)
        {
            visible = a;
        }
        /// <summary>
        /// Writes an opening line, a line holding the size, each child returned by aroi() in order,
        /// and a closing line, with the surrounding text taken from StringPool.
        /// </summary>
        public override void WriteTo(TextWriter a)
        {
            a.WriteLine(StringPool.Lookup(-187857203));
            a.WriteLine(StringPool.Lookup(-187857187) + Size().ToString() + StringPool.Lookup(-187857236));
            foreach (IDrawable current in aroi())
            {
                current.WriteTo(a);
            }
            a.WriteLine(StringPool.Lookup(-187857218));
        }
    }

        /// <summary>
        /// Helpers that produce drawings for cell content and text layouts for plain strings.
        /// </summary>
        internal sealed class TextImageBuilder
        {
                /// <summary>
                /// Builds a layout object for the cell content and renders it with b; when no
                /// layout can be built, null is returned and nothing is rendered.
                /// </summary>
                internal static DrawingGroup ToImage(CellData a, float b, RenderOptions5 e)
                {
                        ChangeObserver observer = TextImageBuilder.BuildLayout(a, e);
                        bool flag = observer == null;
                        DrawingGroup result;
                        if (flag)
                        {
                                result = null;
                        }
                        else
                        {
                                result = TextImageBuilder.Render(observer, b);
                        }
                        return result;
                }

                /// <summary>
                /// Chooses between two layout paths. When the presentation is in legacy
                /// compatibility mode or the cell data is standalone, the content is resolved to a
                /// shape and laid out by ShapeExporter; otherwise ObjectLayoutRenderer loads it
                /// into an ElementContext. Either result is returned as a ChangeObserver.
                /// </summary>
                private static ChangeObserver BuildLayout(CellData a, RenderOptions5 b)
                {
                        bool flag = a.GetPresentation().bcwg().IsLegacyCompatibility() || a.IsStandalone();
                        ChangeObserver result;
                        if (flag)
                        {
                                // ResolveShape can yield null, in which case the whole image build
                                // stops with null.
                                a = a.ResolveShape();
                                bool flag2 = a == null;
                                if (flag2)
                                {
                                        result = null;
                                }
                                else
                                {
                                        Shape2 shape = new Shape2(ShapeExporter.autd(a.GetKind()));
                                        ShapeExporter.LayoutObject(a, shape, b);
                                        // Unless swapAxes is set, the shape is moved to left 0 and
                                        // top 0 so the rendered drawing starts at its own corner.
                                        bool flag3 = !shape.swapAxes;
                                        if (flag3)
                                        {
                                                shape.SetLeft(0f);
                                                shape.SetTop(0f);
                                        }
                                        result = shape;
                                }
                        }
                        else
                        {
                                ElementContext context = new ElementContext(ObjectLayoutRenderer.QuavaLiobjectType(a.GetKind()));
                                ObjectLayoutRenderer.LoadLayout(a, context);
                                // On this path rkl guards the two calls with 0, mirroring the
                                // guard on swapAxes in the shape path.
                                bool flag4 = !context.rkl;
                                if (flag4)
                                {
                                        context.rlk(0f);
                                        context.rll(0f);
                                }
                                result = context;
                        }
                        return result;
                }

                /// <summary>
                /// Renders the observer into an in-memory recording: CreateImage gets ModeFit, the
                /// values 1 and 1, the BMP format, no options and no output stream, with a
                /// FontFallbackResolver as render context.
                /// </summary>
                private static DrawingGroup Render(ChangeObserver a, float b)
                {
                        int num = ImageFactory.ModeFit;
                        int num2 = 1;
                        int num3 = 1;
                        ImageFormat bmp = ImageFormat.Bmp;
                        RenderOptions5 options = null;
                        Stream stream = null;
                        ChangeObserver observer = a;
                        RenderContext4 context = new FontFallbackResolver();
                        // The cast requires CreateImage to return an ImageFileGraphics for these
                        // arguments; any other type throws InvalidCastException.
                        ImageFileGraphics graphics = (ImageFileGraphics)ImageFactory.CreateImage(num, num2, num3, bmp, options, stream, observer, context);
                        // b is passed to bibc before FinishRecording, which returns the recorded
                        // drawing.
                        graphics.bibc(b);
                        DrawingGroup result = graphics.FinishRecording();
                        return result;
                }

                /// <summary>
                /// Lays out string b in font e within the size of rectangle g, following the wrap,
                /// line-limit, direction and alignment flags of r. A null or empty string returns
                /// null before the font is checked; a null font or a vertical direction flag
                /// throws.
                /// </summary>
                internal static TextLineLayout CreateTextLayout(Canvas a, string b, Font e, RectangleF g, StringFormat r)
                {
                        bool flag = b == null || b.Length == 0;
                        TextLineLayout result;
                        if (flag)
                        {
                                result = null;
                        }
                        else
                        {
                                bool flag2 = e == null;
                                if (flag2)
                                {
                                        throw new ArgumentNullException(StringPool.Lookup(-188070079));
                                }
                                bool flag3 = r != null && (r.FormatFlags & StringFormatFlags.DirectionVertical) != 0;
                                if (flag3)
                                {
                                        throw new ArgumentNullException(StringPool.Lookup(-188055862));
                                }
                                string text = e.Name;
                                FontCatalog2 catalog = FontCatalog2.awxp();
                                string text2;
                                // When the catalog rejects the font name for this style and text,
                                // the fallback resolver is tried; when that also finds nothing,
                                // the catalog's measurer supplies a family name, and if there is
                                // no measurer the original name stays.
                                if (!catalog.txc(text, e.Style, b))
                                {
                                        text2 = new FontFallbackResolver().bnog(text, e.Style, b);
                                        bool flag5 = text2 == null;
                                        if (flag5)
                                        {
                                                TextMeasurer4 measurer = FontCatalog2.awxp().txa(e.Style, b);
                                                bool flag6 = measurer != null;
                                                if (flag6)
                                                {
                                                        text = measurer.FamilyName();
                                                }
                                        }
                                        else
                                        {
                                                text = text2;
                                        }
                                }
                                ArrayList arrayList = new ArrayList();
                                TextRun2 run = new TextRun2();
                                arrayList.Add(run);
                                // The string goes through one Replace with two pooled strings
                                // before it is converted into the run's content.
                                b = b.Replace(StringPool.Lookup(-188055874), StringPool.Lookup(-187721542));
                                run.bggv = FontDescriptorInfo.pfo(b);
                                FontSpec fontSpec = new FontSpec(null, null, true);
                                fontSpec.tjc(text);
                                float num = 0f;
                                // Sizes in points are used directly; pixel, display and world
                                // units are converted with the canvas value from lqa; any other
                                // unit, such as inches or millimeters, throws
                                // NotSupportedException.
                                bool flag7 = e.Unit == GraphicsUnit.Point;
                                if (flag7)
                                {
                                        num = e.Size;
                                }
                                else
                                {
                                        bool flag8 = e.Unit == GraphicsUnit.Pixel || e.Unit == GraphicsUnit.Display || e.Unit == GraphicsUnit.World;
                                        if (flag8)
                                        {
                                                num = (float)UnitConverter2.bqzx((double)e.Size, (double)a.lqa());
                                        }
                                        else
                                        {
                                                throw new NotSupportedException();
                                        }
                                }
                                fontSpec.tiz((double)num);
                                fontSpec.tig(Color.Black);
                                // Each FontStyle flag is tested separately, so a bold italic font
                                // gets both settings.
                                bool flag11 = (e.Style & FontStyle.Bold) != 0;
                                if (flag11)
                                {
                                        fontSpec.tip(true);
                                }
                                bool flag12 = (e.Style & FontStyle.Italic) != 0;
                                if (flag12)
                                {
                                        fontSpec.tig(true);
                                }
                                bool flag13 = (e.Style & FontStyle.Underline) != 0;
                                if (flag13)
                                {
                                        fontSpec.tig(TextAlignment.Single);
                                }
                                bool flag14 = (e.Style & FontStyle.Strikeout) != 0;
                                // Strikeout sets two properties on the spec, one through tit and
                                // one through the tig overload that takes a BrushStyle.
                                if (flag14)
                                {
                                        fontSpec.tit(true);
                                        fontSpec.tig(BrushStyle.None);
                                }
                                run.bggw = fontSpec;
                                // Words are split only after the run holds its final text and font
                                // spec.
                                TextLayoutBase.SplitWords(arrayList, false);
                                LayoutContext layout = new LayoutContext();
                                layout.vcn(new CellFormat7());
                                // Wrapping is enabled only when a format is given and it lacks
                                // NoWrap; with a null format the text does not wrap.
                                bool flag15 = r != null && (r.FormatFlags & StringFormatFlags.NoWrap) == 0;
                                layout.vcp().bmkn(flag15);
                                // Line limiting follows the LineLimit flag and is off when no
                                // format is given.
                                layout.vcj = (r != null && (r.FormatFlags & StringFormatFlags.LineLimit) != 0);
                                // With right-to-left text, Far and Near swap: Far maps to Left and
                                // Near to Right, so the StringAlignment values keep meaning the
                                // end and start of the reading direction.
                                bool flag16 = r != null && (r.FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0;
                                bool flag17 = r != null;
                                if (flag17)
                                {
                                        bool flag18 = r.Alignment == StringAlignment.Center;
                                        if (flag18)
                                        {
                                                layout.vcn(Alignment8.Center);
                                        }
                                        else
                                        {
                                                bool flag19 = r.Alignment == StringAlignment.Far;
                                                if (flag19)
                                                {
                                                        bool flag20 = flag16;
                                                        if (flag20)
                                                        {
                                                                layout.vcn(Alignment8.Left);
                                                        }
                                                        else
                                                        {
                                                                layout.vcn(Alignment8.Right);
                                                        }
                                                }
                                                else
                                                {
                                                        bool flag21 = r.Alignment == StringAlignment.Near;
                                                        if (flag21)
                                                        {
                                                                bool flag22 = flag16;
                                                                if (flag22)
                                                                {
                                                                        layout.vcn(Alignment8.Right);
                                                                }
                                                                else
                                                                {
                                                                        layout.vcn(Alignment8.Left);
                                                                }
                                                        }
                                                }
                                        }
                                        // Vertical alignment maps Center, Far and Near to Center,
                                        // Bottom and Top.
                                        bool flag23 = r.LineAlignment == StringAlignment.Center;
                                        if (flag23)
                                        {
                                                layout.vcv(Alignment8.Center);
                                        }
                                        else
                                        {
                                                bool flag24 = r.LineAlignment == StringAlignment.Far;
                                                if (flag24)
                                                {
                                                        layout.vcv(Alignment8.Bottom);
                                                }
                                                else
                                                {
                                                        bool flag25 = r.LineAlignment == StringAlignment.Near;
                                                        if (flag25)
                                                        {
                                                                layout.vcv(Alignment8.Top);
                                                        }
                                                }
                                        }
                                }
                                else
                                {
                                        // Without a format the text is placed at the left and top.
                                        layout.vcn(Alignment8.Left);
                                        layout.vcv(Alignment8.Top);
                                }
                                layout.vcn(arrayList);
                                layout.vcv(false);
                                // Only the width and height of g reach the layout; its position is
                                // not used here.
                                result = SeriesFactory.CreateTrendSeries(layout, g.Width, g.Height, 1f, new double[]
                                {
                                1.0,
                                1.0
                                });
                        }
                        return result;
                }
        }

        /// <summary>
        /// Pair of a required type node and an optional AlertData value, encodable as a DER
        /// sequence.
        /// </summary>
        internal sealed class TypedValue2 : SerializableBase
        {
                private readonly TupleNode typeNode;
                private readonly AlertData alert;
                /// <summary>
                /// The type node must not be null; the value may be.
                /// </summary>
                public TypedValue2(TupleNode a, AlertData b)
                {
                        bool flag = a == null;
                        if (flag)
                        {
                                throw new ArgumentNullException(StringPool.Lookup(-188349582));
                        }
                        this.typeNode = a;
                        this.alert = b;
                }
                /// <summary>
                /// Reads from a parsed set: element 0 is the type, and element 1 is the value only
                /// when the set has exactly two elements; any other count leaves the value null.
                /// </summary>
                private TypedValue2(ElementSet a)
                {
                        this.typeNode = TupleNode.FromObject(a[0]);
                        bool flag = a.Count() == 2;
                        if (flag)
                        {
                                this.alert = AlertData.bpad((Source)a[1], true);
                        }
                }
                /// <summary>
                /// Parses a Source into an ElementSet with flag b and converts that set through
                /// FromObject.
                /// </summary>
                public static TypedValue2 FromDataItem(Source a, bool b)
                {
                        return TypedValue2.FromObject(ElementSet.FromAsn1Object(a, b));
                }
                /// <summary>
                /// Returns null for null and the same instance for a TypedValue2, wraps an
                /// ElementSet, and throws ArgumentException naming the type of anything else.
                /// </summary>
                public static TypedValue2 FromObject(object a)
                {
                        bool flag = a == null || a is TypedValue2;
                        TypedValue2 result;
                        if (flag)
                        {
                                result = (TypedValue2)a;
                        }
                        else
                        {
                                bool flag2 = a is ElementSet;
                                if (flag2)
                                {
                                        result = new TypedValue2((ElementSet)a);
                                }
                                else
                                {
                                        throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188349625));
                                }
                        }
                        return result;
                }
                public TupleNode Type()
                {
                        return this.typeNode;
                }
                public AlertData Value()
                {
                        return this.alert;
                }
                /// <summary>
                /// Encodes the type node followed by the value passed to xgz with true and 0,
                /// wrapped in a DerSequence.
                /// </summary>
                public override Asn1Object GetIdentity()
                {
                        ElementCollection elements = new ElementCollection(new SerializableBase[]
                        {
                                this.typeNode
                        });
                        elements.xgz(true, 0, this.alert);
                        DerSequence result = new DerSequence(elements);
                        return result;
                }
        }

        /// <summary>
        /// Text value used during formula evaluation and sorting. It keeps the original text and an
        /// optional precomputed comparable, and comparisons use the comparable when both sides have
        /// one.
        /// </summary>
        internal sealed class SortKey : Calculator
        {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private readonly string text;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private IComparable sortValue;
                public SortKey(string a)
                {
                        this.text = a;
                }
                /// <summary>
                /// Shared instances for the empty string and for pooled texts; Constant2 and
                /// Constant3 use the same strings that MatchKeyword compares against.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Empty = new SortKey(string.Empty);
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant1 = new SortKey(StringPool.Lookup(-187721598));
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant2 = new SortKey(StringPool.Lookup(-187751066));
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant3 = new SortKey(StringPool.Lookup(-187751061));
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant4 = new SortKey(StringPool.Lookup(-187722255));
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant5 = new SortKey(StringPool.Lookup(-187720498));
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant6 = new SortKey(StringPool.Lookup(-187722297));
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant7 = new SortKey(StringPool.Lookup(-187722294));
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant8 = new SortKey(StringPool.Lookup(-187722279));
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant9 = new SortKey(StringPool.Lookup(-187722323));
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly SortKey Constant10 = new SortKey(StringPool.Lookup(-187750722));
                public string Text()
                {
                        return this.text;
                }
                /// <summary>
                /// Stores the comparable that AnnotationSettings.yon produces for the text with
                /// flag b; until then, or after SortValue(null), comparisons fall back to plain
                /// text.
                /// </summary>
                internal void ComputeSortValue(AnnotationSettings a, bool b)
                {
                        this.sortValue = a.yon(this.text, b);
                }
                internal IComparable SortValue()
                {
                        return this.sortValue;
                }
                internal void SortValue(IComparable a)
                {
                        this.sortValue = a;
                }
                /// <summary>
                /// Compares with string.Empty, so a key holding null text is not empty.
                /// </summary>
                public bool IsEmpty()
                {
                        return this.text == string.Empty;
                }
                [SpecialName]
                public override ValueKind4 DataType()
                {
                        return ValueKind4.String;
                }
                [SpecialName]
                public override object BoxedText()
                {
                        return this.text;
                }
                [SpecialName]
                public override bool IsText()
                {
                        return true;
                }
                [SpecialName]
                public override byte TypeCode()
                {
                        // Fixed type code 23 for every instance.
                        return 23;
                }
                /// <summary>
                /// Returns NumberValue.axds when the context reports oqq, otherwise resolves the
                /// text as a named value only when flag 1 is set in b, and null in every other
                /// case.
                /// </summary>
                public override NumberValue Resolve(EvalContext a, ArgFlags b)
                {
                        bool flag = a.bkyd.oqq();
                        NumberValue result;
                        if (flag)
                        {
                                result = NumberValue.axds;
                        }
                        else
                        {
                                bool flag2 = ValueFactory2.IsFlag1Set(b);
                                if (flag2)
                                {
                                        result = ValueFactory2.ResolveNamedValue(this.text, a);
                                }
                                else
                                {
                                        result = null;
                                }
                        }
                        return result;
                }
                /// <summary>
                /// Returns the same instance because the value is already text.
                /// </summary>
                public override SortKey Normalize(EvalContext a)
                {
                        return this;
                }
                /// <summary>
                /// Matches the text, ignoring case, against the two pooled keywords of Constant2
                /// and Constant3 and returns the matching BoolValue; any other text gives null.
                /// </summary>
                public override BoolValue MatchKeyword(EvalContext a)
                {
                        bool flag = StringHelpers.EqualsIgnoreCase(StringPool.Lookup(-187751066), this.text);
                        BoolValue result;
                        if (flag)
                        {
                                result = BoolValue.ayqx;
                        }
                        else
                        {
                                bool flag2 = StringHelpers.EqualsIgnoreCase(StringPool.Lookup(-187751061), this.text);
                                if (flag2)
                                {
                                        result = BoolValue.ayqy;
                                }
                                else
                                {
                                        result = null;
                                }
                        }
                        return result;
                }
                /// <summary>
                /// Writes the text inside double quotes after one Replace with pooled strings.
                /// </summary>
                public override void WriteTo(StringBuilder a, FormatOptions2 b)
                {
                        a.Append('"');
                        a.Append(this.text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711)));
                        a.Append('"');
                }
                public override Expression2 ToNode(EvalContext2 a)
                {
                        return Token.Create(0, this.text);
                }
                /// <summary>
                /// The argument must be a Cell2, otherwise the cast throws. Against a non-text
                /// value the result is 2 minus that value's DataType as an int, so a kind numbered
                /// 4 gives −2 and this key sorts before it, while a kind numbered 0 gives 2.
                /// </summary>
                public override int CompareTo(object a)
                {
                        Cell2 other = (Cell2)a;
                        bool flag = !other.IsText();
                        int result;
                        if (flag)
                        {
                                result = 2 - (int)other.DataType();
                        }
                        else
                        {
                                SortKey key = (SortKey)other;
                                // Precomputed values are used only when both sides have them; if
                                // either is missing, both sides fall back to a case-insensitive
                                // text comparison, so a comparable is never compared with plain
                                // text.
                                bool flag2 = this.sortValue != null && key.sortValue != null;
                                if (flag2)
                                {
                                        result = this.sortValue.CompareTo(key.sortValue);
                                }
                                else
                                {
                                        result = string.Compare(this.text, key.text, true);
                                }
                        }
                        return result;
                }
        }

    /// <summary>
    /// Binary record of kind 2064 whose payload holds a 16-byte header followed by optional text.
    /// </summary>
    internal sealed class RecordHeader6 : PayloadRecord
    {
        /// <summary>
        /// Builds the payload from the Appearance: bytes 0 and 1 are fixed at 16 and 8, bytes 8 to
        /// 11 hold okn, bytes 12 and 13 the kind code of okp, bytes 14 and 15 the text length, and
        /// the encoded text starts at byte 16.
        /// </summary>
        internal RecordHeader6(Appearance a)
        {
            base.SetKind(2064);
            // Size starts at the 16 header bytes; text adds the length StringCodec.afhn reports
            // for it, while no text adds one byte, so an encoded length of 10 gives a size of 26
            // and no text gives 17.
            base.SetSize(16);
            string text = a.oko;
            bool flag2 = text != null;
            if (flag2)
            {
                base.SetSize((short)((int)base.GetSize() + StringCodec.afhn(text)));
            }
            else
            {
                base.SetSize((short)((int)base.GetSize() + 1));
            }
            // The size is stored as a short, so the payload length follows the cast value.
            base.payload = new byte[(int)base.GetSize()];
            base.payload[0] = 16;
            base.payload[1] = 8;
            Array.Copy(BitConverter.GetBytes(a.okn), 0, base.payload, 8, 4);
            // Only the first 2 of the 4 bytes of the int kind code are copied; BitConverter uses
            // the machine byte order, so on little-endian machines these are the low bytes, which
            // hold every code returned, up to 4117.
            Array.Copy(BitConverter.GetBytes(ToKindCode(a.okp())), 0, base.payload, 12, 2);
            bool flag3 = text != null;
            if (flag3)
            {
                // The length written is text.Length in characters, copied as its first two bytes,
                // separate from the encoded byte count used for the size.
                Array.Copy(BitConverter.GetBytes(text.Length), 0, base.payload, 14, 2);
                StringCodec.afho(base.payload, 16, text);
            }
        }
        /// <summary>
        /// Maps a chart type to its numeric code: Number maps to 1 like the default, the other
        /// listed types to consecutive codes from 4096 to 4115, and Shape2 to 4117; no case yields
        /// 4116.
        /// </summary>
        private static int ToKindCode(ChartType3 a)
        {
            int result;
            switch (a)
            {
            case ChartType3.Number:
            {
                result = 1;
                break;
            }
            case ChartType3.Sheet:
            {
                result = 4096;
                break;
            }
            case ChartType3.Graph:
            {
                result = 4097;
                break;
            }
            case ChartType3.Info:
            {
                result = 4098;
                break;
            }
            case ChartType3.Range:
            {
                result = 4099;
                break;
            }
            case ChartType3.Text:
            {
                result = 4100;
                break;
            }
            case ChartType3.Area:
            {
                result = 4101;
                break;
            }
            case ChartType3.Point:
            {
                result = 4102;
                break;
            }
            case ChartType3.Region:
            {
                result = 4103;
                break;
            }
            case ChartType3.Chart:
            {
                result = 4104;
                break;
            }
            case ChartType3.PivotTable:
            {
                result = 4105;
                break;
            }
            case ChartType3.Shape:
            {
                result = 4106;
                break;
            }
            case ChartType3.Chart2:
            {
                result = 4107;
                break;
            }
            case ChartType3.CrossTab:
            {
                result = 4108;
                break;
            }
            case ChartType3.Connection:
            {
                result = 4109;
                break;
            }
            case ChartType3.TextPara:
            {
                result = 4110;
                break;
            }
            case ChartType3.SlicerCache:
            {
                result = 4111;
                break;
            }
            case ChartType3.SlicerView:
            {
                result = 4112;
                break;
            }
            case ChartType3.Timeline:
            {
                result = 4113;
                break;
            }
            case ChartType3.Slicer:
            {
                result = 4114;
                break;
            }
            case ChartType3.Group:
            {
                result = 4115;
                break;
            }
            case ChartType3.Shape2:
            {
                result = 4117;
                break;
            }
            default:
            {
                result = 1;
                break;
            }
            }
            return result;
        }

    }

        /// <summary>
        /// Loads a workbook document from a file or stream and saves it back, either by parsing it
        /// into a Workbook or by keeping the raw stream, with the Connection flags in the options
        /// choosing parsing, encryption and decryption.
        /// </summary>
        internal sealed class FileDocument
        {
                [TrackedAttribute]
                private Workbook workbook;
                private Stream stream;
                private ConnectionInfo2 options;
                /// <summary>
                /// Format detected at load; it stays Unknown when the document is not parsed.
                /// </summary>
                private DocumentFormat2 format = DocumentFormat2.Unknown;
                /// <summary>
                /// The file is open for reading only while Load runs and is closed afterward.
                /// </summary>
                public FileDocument(string a, ConnectionInfo2 b)
                {
                        this.options = b;
                        using (FileStream fileStream = File.OpenRead(a))
                        {
                                this.Load(fileStream);
                        }
                }
                internal FileDocument(Stream a, ConnectionInfo2 b)
                {
                        this.options = b;
                        this.Load(a);
                }
                public ConnectionInfo2 Options()
                {
                        return this.options;
                }
                /// <summary>
                /// Properties and Summary return null unless the document was parsed into a
                /// workbook.
                /// </summary>
                public DocumentProperties2 Properties()
                {
                        bool flag = this.workbook == null;
                        DocumentProperties2 result;
                        if (flag)
                        {
                                result = null;
                        }
                        else
                        {
                                result = this.workbook.GetWorksheets().bcyc();
                        }
                        return result;
                }
                public CellMap Summary()
                {
                        bool flag = this.workbook == null;
                        CellMap result;
                        if (flag)
                        {
                                result = null;
                        }
                        else
                        {
                                result = this.workbook.GetWorksheets().bcye();
                        }
                        return result;
                }
                /// <summary>
                /// Prepares load properties that load all records, passes their label to
                /// options.SetName, and buffers the stream when it cannot seek. With the Parse flag
                /// a Workbook is built and its format kept; without it the stream is stored and
                /// rewound for SaveTo.
                /// </summary>
                private void Load(Stream a)
                {
                        ControlProperties loadProperties = new ControlProperties();
                        loadProperties.GetCollection().amsg(RecordFlags.LoadAll);
                        loadProperties.bmer = true;
                        this.options.SetName(loadProperties.GetLabel());
                        bool canSeek = true;
                        bool flag = !a.CanSeek;
                        if (flag)
                        {
                                // A stream that cannot seek is buffered and rewound first, and
                                // canSeek records that this buffering already happened.
                                a = StreamHelper.BufferStream(a);
                                a.Position = 0L;
                                canSeek = false;
                        }
                        bool flag2 = (this.options.GetConnection() & Connection.Parse) == Connection.Parse;
                        if (flag2)
                        {
                                this.workbook = new Workbook(a, loadProperties);
                                this.format = this.workbook.GetFormat();
                        }
                        else
                        {
                                // Seekable input goes through BufferStream here, while a stream
                                // buffered above is kept as it is; either way the stored stream is
                                // set to position 0.
                                bool flag3 = canSeek;
                                if (flag3)
                                {
                                        this.stream = StreamHelper.BufferStream(a);
                                }
                                else
                                {
                                        this.stream = a;
                                }
                                this.stream.Seek(0L, SeekOrigin.Begin);
                        }
                }
                /// <summary>
                /// Creates or overwrites the file at path a and writes the document into it.
                /// </summary>
                public void Save(string a)
                {
                        using (FileStream fileStream = File.Create(a))
                        {
                                this.SaveTo(fileStream);
                        }
                }
                /// <summary>
                /// Saves in two steps: a parsed workbook first gets its password setting from the
                /// flags, and then either the workbook is written or the stored raw stream is
                /// transformed into a.
                /// </summary>
                internal void SaveTo(Stream a)
                {
                        bool flag = this.workbook != null;
                        if (flag)
                        {
                                // Encrypt is tested before Decrypt, so with both flags set the
                                // workbook takes the options name as password; Decrypt alone
                                // clears it with null.
                                bool flag2 = (this.options.GetConnection() & Connection.Encrypt) == Connection.Encrypt;
                                if (flag2)
                                {
                                        this.workbook.GetSettings().bsmy(this.options.GetName());
                                }
                                else
                                {
                                        bool flag3 = (this.options.GetConnection() & Connection.Decrypt) == Connection.Decrypt;
                                        if (flag3)
                                        {
                                                this.workbook.GetSettings().bsmy(null);
                                        }
                                }
                        }
                        // A parsed workbook is written back in the format detected when it was
                        // loaded.
                        bool flag4 = (this.options.GetConnection() & Connection.Parse) == Connection.Parse;
                        if (flag4)
                        {
                                SaveOptions saveOptions = new SaveOptions();
                                saveOptions.mgi(FormatDetector.ToDocumentFormat(this.format));
                                saveOptions.basd = true;
                                this.workbook.WriteToStream(a, saveOptions);
                        }
                        else
                        {
                                // Here Decrypt is tested first, so with both flags set the raw
                                // path only decrypts; with neither flag, nothing is written to a.
                                bool flag5 = (this.options.GetConnection() & Connection.Decrypt) == Connection.Decrypt;
                                if (flag5)
                                {
                                        StreamHelper.CopyStreamTo(PasswordHelper.btfw(this.stream, this.options.GetName()), a);
                                }
                                else
                                {
                                        bool flag6 = (this.options.GetConnection() & Connection.Encrypt) == Connection.Encrypt;
                                        if (flag6)
                                        {
                                                // The stored stream is cast to MemoryStream, so this
                                                // branch depends on it being one; the options buffer
                                                // size is passed along with the name.
                                                PasswordHelper.btfw(a, (MemoryStream)this.stream, this.options.GetName(), this.options.GetBufferSize(), null);
                                        }
                                }
                        }
                }
        }
