/*
 * Passes a SettingsHolder3 element's dput value and settings on through the state's brush; any
 * other element type raises ArgumentException naming both types.
 */
using System;

internal sealed class ElementWriter : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        SettingsHolder3 holder = element as SettingsHolder3;
        if (holder == null)
        {
            throw new ArgumentException(base.GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }
        state.GetBrush().bfcf().aseu(holder.dput(), holder.GetSettings());
    }
}
