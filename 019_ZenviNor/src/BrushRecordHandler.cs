#pragma warning disable

using System;

/// <summary>
/// Selects the object referenced by a record.
/// </summary>
internal sealed class BrushRecordHandler : ProcessorBase2
{
    /// <summary>
    /// Selects the object handle of the record into the current state.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="dispose">if set to <c>true</c> [dispose].</param>
    /// <param name="state">The render state.</param>
    public override void Process(Element5 record, bool dispose, IRenderState state)
    {
        // Records that are not HandleHolder4 throw before any state changes.
        if ((record as HandleHolder4) == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + record.GetType().Name);

        // The handle is selected through the brush's context, so the selection applies to the
        // current render state.
        state.GetBrush().GetContext().SelectObject((record as HandleHolder4).GetHandle());
    }
}
