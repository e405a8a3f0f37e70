/*
 * Produces a MeasureContext with the source's length negated, keeping the source's reversed flag,
 * or forcing it on when built with isReverse true; the parameterless constructor keeps the flag.
 */
namespace ZenbeMex.Drawing.Formatting
{
    internal sealed class ReverseTransform2 : ValueTransformBase
    {
        private readonly bool isReverse;
    
        internal ReverseTransform2() : this(false)
        {
        }

        internal ReverseTransform2(bool isReverse)
        {
            this.isReverse = isReverse;
        }

        protected override FieldResult GetReversed(MeasureContext source)
        {
            MeasureContext rl = MeasureContext.Create(source, -source.GetLength(), source.IsReversed());
            if (this.isReverse)
                rl.SetReversed(true);
            return rl;
        }

        /// <summary>
        /// Fixed values: validation id 1, always synchronized.
        /// </summary>
        internal override int EntryValidationID
        {
            get { return 1; }
        }

        internal override bool IsSynchronized
        {
            get { return true; }
        }
    }
}
