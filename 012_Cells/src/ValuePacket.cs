/*
 * Builds a record of kind 4157 whose two-byte payload holds the link as an Int16.
 */
using System;
using System.Text;

internal sealed class ValuePacket : PayloadRecord
{
    public ValuePacket(int link)
    {
        SetKind((Int16)4157);
        SetSize((Int16)2);
        payload = new byte[2];
        Array.Copy(BitConverter.GetBytes((Int16)link), 0, payload, 0, 2);
    }
}
