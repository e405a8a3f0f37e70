/*
 * Holds a shape's placement and wrapping values: position, size, distances, alignments and their
 * reference positions, wrap type and side, text orientation and one flag. Every setter calls the
 * base's h before it stores a value. Equals and una1RIf go over the same sixteen values in the
 * same order, so a new field must be added to both. ca interns instances so that equal property
 * sets share one object, and the static helpers derive a height value, resolve the properties from
 * several owner types and classify wrap types.
 */
namespace ZenbeMex
{
    using ZenbeMex.Drawing;

    /// <summary>
    /// Layout constraints and properties for Shapes.
    /// </summary>
    internal sealed class Ana : una
    {
        /// <summary>
        /// parent may be null, as ca passes when it builds a default; initialize decides whether
        /// the base's e runs during construction.
        /// </summary>
        internal Ana(bla parent, bool initialize) : base(parent)
        {
            if (initialize)
            {
                e();
            }
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Reference equality returns early; otherwise the base's d must accept obj before the
            // cast to Ana, and then all sixteen values must match.
            if (obj == this)
            {
                return true;
            }

            if (!d(obj))
            {
                return false;
            }

            Ana other = (Ana)obj;
            bool result = q() == other.q()
                        && r() == other.r()
                        && s() == other.s()
                        && t() == other.t()
                        && u() == other.u()
                        && v() == other.v()
                        && w() == other.w()
                        && x() == other.x()
                        && R() == other.R()
                        && T() == other.T()
                        && V() == other.V()
                        && X() == other.X()
                        && I() == other.I()
                        && Z() == other.Z()
                        && N() == other.N()
                        && G() == other.G();
            return result;
        }

        /// <inheritdoc />
        protected override void una1RIf()
        {
            // Feeds each value to the base in the same order that Equals compares them; enums go
            // through i as ints and the bool goes through l.
            i(q());
            i(r());
            i(s());
            i(t());
            i(u());
            i(v());
            i(w());
            i(x());
            i((int)R());
            i((int)T());
            i((int)V());
            i((int)X());
            i((int)I());
            i((int)Z());
            l(N());
            i((int)G());
        }

        internal int q()
        {
            return this.left;
        }

        internal void y(int value)
        {
            // h runs before the store, and every setter in this class keeps that order.
            h();
            this.left = value;
        }

        internal int r()
        {
            return this.top;
        }

        internal void z(int value)
        {
            h();
            this.top = value;
        }

        internal int s()
        {
            return this.width;
        }

        internal void A(int value)
        {
            h();
            this.width = value;
        }

        internal int t()
        {
            return this.height;
        }

        internal void B(int value)
        {
            h();
            this.height = value;
        }

        internal int u()
        {
            return this.distanceLeft;
        }

        internal void C(int value)
        {
            h();
            this.distanceLeft = value;
        }

        internal int v()
        {
            return this.distanceTop;
        }

        internal void D(int value)
        {
            h();
            this.distanceTop = value;
        }

        internal int w()
        {
            return this.distanceRight;
        }

        internal void E(int value)
        {
            h();
            this.distanceRight = value;
        }

        internal int x()
        {
            return this.distanceBottom;
        }

        internal void F(int value)
        {
            h();
            this.distanceBottom = value;
        }

        internal WrapSide G()
        {
            return this.wrapSide;
        }

        internal void H(WrapSide value)
        {
            h();
            this.wrapSide = value;
        }

        internal WrapType I()
        {
            return this.wrapType;
        }

        internal void J(WrapType value)
        {
            h();
            this.wrapType = value;
        }

        /// <summary>
        /// True only for Tight and Through, a narrower set than fa accepts.
        /// </summary>
        internal bool K()
        {
            return (I() == WrapType.Tight) || (I() == WrapType.Through);
        }

        internal HorizontalAlignment R()
        {
            return this.horizontalAlignment;
        }

        internal void S(HorizontalAlignment value)
        {
            h();
            this.horizontalAlignment = value;
        }

        internal RelativeHorizontalPosition T()
        {
            return this.relativeHorizontalPosition;
        }

        internal void U(RelativeHorizontalPosition value)
        {
            h();
            this.relativeHorizontalPosition = value;
        }

        internal VerticalAlignment V()
        {
            return this.verticalAlignment;
        }

        internal void W(VerticalAlignment value)
        {
            h();
            this.verticalAlignment = value;
        }

        /// <summary>
        /// True for the five alignments listed; any other VerticalAlignment value returns false.
        /// </summary>
        internal bool L()
        {
            switch (V())
            {
                case VerticalAlignment.Top:
                case VerticalAlignment.Center:
                case VerticalAlignment.Bottom:
                case VerticalAlignment.Inside:
                case VerticalAlignment.Outside:
                    return true;
            }

            return false;
        }

        internal RelativeVerticalPosition X()
        {
            return this.relativeVerticalPosition;
        }

        internal void Y(RelativeVerticalPosition value)
        {
            h();
            this.relativeVerticalPosition = value;
        }

        /// <summary>
        /// True only when the vertical position is relative to Paragraph or Line.
        /// </summary>
        internal bool M()
        {
            switch (X())
            {
                case RelativeVerticalPosition.Paragraph:
                case RelativeVerticalPosition.Line:
                    return true;
            }

            return false;
        }

        internal TextOrientation Z()
        {
            return this.textOrientation;
        }

        internal void aa(TextOrientation value)
        {
            h();
            this.textOrientation = value;
        }

        internal bool N()
        {
            return this.flag;
        }

        internal void ba(bool value)
        {
            h();
            this.flag = value;
        }

        /// <summary>
        /// Anything other than Inline counts here, including None, which fa rejects.
        /// </summary>
        internal bool O()
        {
            return I() != WrapType.Inline;
        }

        internal bool P()
        {
            return fa(I());
        }

        /// <summary>
        /// True for Downward, Upward and VerticalFarEast; every other orientation returns false.
        /// </summary>
        internal bool Q()
        {
            switch (Z())
            {
                case TextOrientation.Downward:
                case TextOrientation.Upward:
                case TextOrientation.VerticalFarEast:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns one shared instance for each distinct set of values. Null becomes a new default
        /// instance, and instances with no base x() owner, or for which una1RIw is true, come back
        /// as they are. Otherwise the static instances in Dna, Lna and Hna are checked first, then
        /// the owner's h dictionary. An unknown set registers itself there as both key and value,
        /// so later equal sets get this object back.
        /// </summary>
        internal static Ana ca(Ana properties)
        {
            if (properties == null)
            {
                properties = new Ana(null, true);
            }

            if (((una)properties).x() == null)
            {
                return properties;
            }

            if (properties.una1RIw())
            {
                return properties;
            }

            if (properties.Equals(Dna.ga))
            {
                return Dna.ga;
            }

            if (properties.Equals(Lna.s))
            {
                return Lna.s;
            }

            if (properties.Equals(Hna.a))
            {
                return Hna.a;
            }

            Ana cached = sh.a<Ana, Ana>(((una)properties).x().h, properties);
            if (cached == null)
            {
                cached = properties;
                ((una)properties).x().h.Add(properties, cached);
            }

            return cached;
        }

        internal static int da(int value, HeightRule rule)
        {
            // Auto ignores value entirely and yields 0.
            if (rule == HeightRule.Auto)
            {
                return 0;
            }
            else
            {
                // Negative input is clamped to 0, and AtLeast is then marked by negating the
                // value. For example, 300 with AtLeast passes -300 to Ag.ya, 300 with any other
                // non-Auto rule passes 300, and -5 passes 0.
                value = System.Math.Max(0, value);
                if (rule == HeightRule.AtLeast)
                {
                    value = -value;
                }

                return Ag.ya(value);
            }
        }

        /// <summary>
        /// Resolves the Ana for five owner types, tested in this order, by walking each type's
        /// accessor chain. Any other object, including null, throws ArgumentOutOfRangeException.
        /// </summary>
        internal static Ana ea(object obj)
        {
            Ipa first = obj as Ipa;
            if (first != null)
            {
                return first.v().N();
            }

            doa second = obj as doa;
            if (second != null)
            {
                return second.E().Pb();
            }

            vpa third = obj as vpa;
            if (third != null)
            {
                return third.cc().s();
            }

            kna fourth = obj as kna;
            if (fourth != null)
            {
                return fourth.ma().E().Pb();
            }

            qoa fifth = obj as qoa;
            if (fifth != null)
            {
                return fifth.Vka1RIq().Vka1RIp().v().N();
            }

            throw new System.ArgumentOutOfRangeException(iEb.i(-613160346), iEb.i(-613160365));
        }

        /// <summary>
        /// True for Square, Tight, Through and TopBottom; None and any other value, such as Inline,
        /// return false.
        /// </summary>
        internal static bool fa(WrapType wrapType)
        {
            switch (wrapType)
            {
                case WrapType.Square:
                case WrapType.Tight:
                case WrapType.Through:
                case WrapType.TopBottom:
                    return true;
                case WrapType.None:
                    return false;
            }

            return false;
        }

        private int left;
        private int top;
        private int width;
        private int height;
        private int distanceLeft;
        private int distanceTop;
        private int distanceRight;
        private int distanceBottom;
        private RelativeVerticalPosition relativeVerticalPosition;
        private VerticalAlignment verticalAlignment;
        private RelativeHorizontalPosition relativeHorizontalPosition;
        private HorizontalAlignment horizontalAlignment;
        private WrapType wrapType;
        private TextOrientation textOrientation;
        /// <summary>
        /// Read by N and set by ba; it takes part in Equals and goes to una1RIf through l.
        /// </summary>
        private bool flag;
        private WrapSide wrapSide;
    }
}
