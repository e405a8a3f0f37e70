/*
 * Applies a ScriptState element's dput value and its context to the render state's brush; any
 * other element type is rejected.
 */
using System;

internal sealed class ShapeStyleApplier2 : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        ScriptState scriptState = element as ScriptState;
        // A null element also lands here, and element.GetType() then throws
        // NullReferenceException.
        if (scriptState == null)
        {
            throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        state.GetBrush().bfcf().aseu(scriptState.dput(), scriptState.GetContext());
    }
}
