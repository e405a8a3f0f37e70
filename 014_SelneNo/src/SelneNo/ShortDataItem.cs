/*
 * Short-valued option held by container cewm, read from a PropertyValueSource, or set and returned
 * boxed.
 */
namespace SelneNo
{
    [kxv]
    internal sealed class ShortDataItem : OptionBase<short>
    {
        public ShortDataItem(OptionContainer container) => this.cewm = container;

        public override void SetValueFrom(PropertyValueSource source) => this.Value = source.__nec817cdbcd766a90dac0b551();

        /// <summary>
        /// The unboxing cast throws InvalidCastException unless value is a boxed short; a boxed int
        /// fails too.
        /// </summary>
        public override void SetBoxedValue(object value) => this.Value = (short) value;

        internal override object GetBoxedValue() => (object) this.Value;
    }
}
