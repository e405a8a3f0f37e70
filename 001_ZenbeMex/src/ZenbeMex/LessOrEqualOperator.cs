/*
 * Holds three unrelated helpers. The first is an operator that compares two operands numerically
 * with <=. The second builds an hours-minutes-seconds string from a time source. The third updates
 * offsets from a paragraph, sets its host's padding and visibility from clipping state, then
 * passes the paragraph on.
 */
namespace ZenbeMex
{
    internal sealed class LessOrEqualOperator : BinaryOperatorBase
    {
        public LessOrEqualOperator()
        {
        }

        /// <summary>
        /// Both operands are converted to numbers first, so 3 against 3.0 yields true.
        /// </summary>
        protected override FieldResult CreateLessOrEqual(MeasureContext left, MeasureContext right)
        {
            return new BooleanValue(left.NumericValue() <= right.NumericValue());
        }

        internal override int Precedence()
        {
            return 6;
        }

    }

    internal sealed class DurationFormatter
    {
        public DurationFormatter(TimeSource timeSource)
        {
            this.timeSource = timeSource;
        }

        public int Hours()
        {
            return DurationFormatter.ValueOf(this.timeSource.GetHoursPart());
        }

        public int Minutes()
        {
            return DurationFormatter.ValueOf(this.timeSource.GetMinutesPart());
        }

        public int Seconds()
        {
            return DurationFormatter.ValueOf(this.timeSource.GetSecondsPart());
        }

        public override string ToString()
        {
            // Hours print unformatted, while minutes and seconds share one looked-up format
            // string. A missing part shows as 0 because ValueOf maps a null block to 0.
            return this.Hours().ToString() + StringTable2.Lookup(-2076844885) + this.Minutes().ToString(StringTable2.Lookup(-2076489994)) + this.Seconds().ToString(StringTable2.Lookup(-2076489994));
        }

        private static int ValueOf(HeaderBlock block)
        {
            bool flag = block != null;
            int result;
            if (flag)
            {
                result = block.GetValue();
            }
            else
            {
                result = 0;
            }
            return result;
        }

        private readonly TimeSource timeSource;
    }

    internal sealed class ReferenceBinder : EdgeTracker
    {
        internal ReferenceBinder(ISectionBounds bounds, HandlerRegistry registry) : base(bounds, registry)
        {
        }

        public override void Apply(Paragraph2 paragraph)
        {
            this.UpdateOffsets(paragraph);
            // The two branches exclude each other: the first needs the right edge clipped, the
            // second needs it unclipped. With the left edge unclipped and the right edge clipped,
            // neither branch runs.
            bool flag = this.LeftClipped() && this.RightClipped();
            if (flag)
            {
                this.Host().SetPadding(this.Context().GetHeaderHandler(), this);
            }
            bool flag2 = !this.RightClipped();
            if (flag2)
            {
                this.Host().SetVisible(false);
                this.Host().SetPadding(this.Context().GetChartHandler(), null);
            }
            // The content is set in every case, after padding and visibility are settled.
            this.Host().SetContent(paragraph);
        }
    }
}
