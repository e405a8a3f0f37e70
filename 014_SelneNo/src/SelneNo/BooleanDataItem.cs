/*
 * A bool option that keeps its OptionContainer in cewm, takes its value from a PropertyValueSource
 * and returns it boxed.
 */
namespace SelneNo
{
    [kxv]
    internal sealed class BooleanDataItem : OptionBase<bool>
    {
        public BooleanDataItem(OptionContainer container) => this.cewm = container;

        public override void SetValueFrom(PropertyValueSource source) => this.Value = source.__n8b01dce443261c08e52ab143();

        internal override object GetBoxedValue() => (object) this.Value;
    }
}
