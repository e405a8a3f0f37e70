/*
 * Applies a SettingValue element to the brush settings of a render state, converting its value
 * through GeometryConverter3 first.
 */
using System;

internal sealed class ValueWriter8 : ProcessorBase2
{
    public override void Process(Element5 element, System.Boolean markDirty, IRenderState state)
    {
        SettingValue setting = default;
        if ((element is SettingValue matched))
        {
            setting = matched;
        }

        // Any other element type throws ArgumentException naming this processor and the element's
        // type.
        if (setting == null)
        {
            throw new System.ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        // The dirty flag is set before Apply, so it stays set even if applying fails.
        if (markDirty)
        {
            state.SetDirty(true);
        }

        state.GetBrush().GetSettings().Apply(GeometryConverter3.ToInternal(setting.GetValue()));
    }
}
