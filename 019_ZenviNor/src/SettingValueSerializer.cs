using System;

/// <summary>
/// Reads key and label records and registers them with the current state.
/// </summary>
internal sealed class SettingValueSerializer : CodecBase4
{
    /// <summary>
    /// Creates an empty key and label record.
    /// </summary>
    /// <returns>The new record.</returns>
    internal override StyledElement CreateEntity()
    {
        return new ResourceKeyLabel();
    }

    /// <summary>
    /// Reads the key and the label of the record.
    /// </summary>
    /// <param name="state">The render state.</param>
    /// <param name="element">The record to fill.</param>
    /// <returns><c>true</c> if the record was read, <c>false</c> otherwise.</returns>
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        // Each guard returns false instead of throwing, so a caller can treat a missing state, a
        // record of another type or a missing header as an unreadable record.
        if (state == null) { return false; }

        ResourceKeyLabel label = element as ResourceKeyLabel;
        if (label == null) { return false; }

        if (state.GetHeader() == null) { return false; }

        // Any read failure, including a truncated stream, is reported as false; the record may
        // then hold a key without its label.
        try
        {
            // The key length is a single byte, so a key holds at most 255 characters; the label
            // length below is an unsigned 16-bit value, up to 65535.
            var keyLength = state.GetHeader().ReadBytes(1)[0];
            label.SetKey(state.GetHeader().ReadString((int)keyLength));

            var labelLength = state.GetHeader().ReadUInt16();
            label.SetLabel(state.GetHeader().ReadString((int)labelLength));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Adds the record to the innermost open entry of the state.
    /// </summary>
    /// <param name="state">The render state.</param>
    /// <param name="element">The record.</param>
    /// <returns><c>true</c> if the record was processed, <c>false</c> otherwise.</returns>
    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null) { return false; }

        ResourceKeyLabel label = element as ResourceKeyLabel;
        if (label == null) { return false; }

        // With no open entry on the stack the record is not attached anywhere, but the base
        // processing still runs.
        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().GetEntries().Add(label);
        }

        return base.ProcessEntity(state, element);
    }
}
