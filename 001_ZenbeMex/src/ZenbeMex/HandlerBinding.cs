/*
 * Each instance passes to enmn the entry of a shared static SlotArray at index context.doof(); the
 * static constructor fills only index 1, with an entry built from three nulls.
 */
namespace ZenbeMex
{
    internal sealed class HandlerBinding : BaseSerializer
    {
        private static readonly SlotArray slots;

    internal HandlerBinding(ChartContext4 context) : base(context) => this.enmn(HandlerBinding.slots[context.doof()]);

        static HandlerBinding()
    {
      HandlerBinding.slots = new SlotArray();
      HandlerBinding.slots[1] = new ColorPresetEntry((ThemeColorGradient) null, (LineDefinition) null, (EffectDefinition) null);
    }
  }
}
