/*
 * Builds a kind-240 record from a DrawState, with an 8-byte payload that grows to 12 bytes when
 * the state is frozen.
 */
using System;

internal sealed class SectionHeader : PayloadRecord
{
    internal SectionHeader(DrawState state)
    {
        SetKind((short)240);
        SetSize((short)8);
        if (state.IsFrozen())
        {
            SetSize((short)(GetSize() + 4));
        }
        payload = new byte[GetSize()];
        payload[0] = state.Kind;
        payload[1] = state.Opacity;
        // Bytes 2 and 3 take the first two bytes of Flags, and bytes 4 and 5 stay zero. Bytes 6
        // and 7 hold the command count only when a command list exists.
        Array.Copy(BitConverter.GetBytes(state.Flags), 0, payload, 2, 2);
        if (state.Commands != null)
        {
            Array.Copy(BitConverter.GetBytes((ushort)state.Commands.Count), 0, payload, 6, 2);
        }
        if (state.IsFrozen())
        {
            payload[8] = state.Weight;
            payload[9] = state.Spacing;
            payload[10] = state.Offset;
            payload[11] = state.Thickness;
        }
    }
}
