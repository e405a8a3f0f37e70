using System;

sealed class StringMessagePacket : PayloadRecord
{
    internal StringMessagePacket ()
    {
        SetKind ((short)178);
    }

    internal void BuildFromMessage (NavigationItem item)
    {
        Build ((short)item.TreeLevel, item.StateFlags, (ushort)item.GetItemIndex (), item.CachedName);
    }

    internal void Build (short level, ushort flags, ushort index, string name)
    {
        int offset = 0;
        // Size is the six header bytes plus two length bytes plus the encoded name, e.g. a name
        // encoding to 10 bytes gives 18.
        SetSize ((short)(8 + StringCodec.afhn (name)));
        payload = new byte[GetSize ()];
        Array.Copy (BitConverter.GetBytes (level), 0, payload, offset, 2);
        Array.Copy (BitConverter.GetBytes (flags), 0, payload, offset + 2, 2);
        Array.Copy (BitConverter.GetBytes (index), 0, payload, offset + 4, 2);
        offset += 6;
        // A length of 0xFFFF marks a null name, which differs from an empty name of length zero.
        if (name is null) {
            payload[offset++] = 255;
            payload[offset++] = 255;
        }
        else {
            Array.Copy (BitConverter.GetBytes ((ushort)name.Length), 0, payload, offset, 2);
            offset += 2;
            offset += StringCodec.afho (payload, offset, name);
        }
    }
}
