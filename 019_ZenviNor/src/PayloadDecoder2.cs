/*
 * Type handler with id 3 that first scans the message's header bytes. If the scan stays inside the
 * payload, it appends to the buffer a new ProtocolMessage holding a copy of the buffer's data, or
 * of the payload when the buffer has none.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class PayloadDecoder2 : TypeHandler
{
    [SpecialName]
    internal override int GetTypeId()
    {
        return 3;
    }

    internal override void Apply(ProtocolMessage message, ref SegmentBuffer buffer)
    {
        if (buffer == null || message == null)
        {
            return;
        }
        byte[] array = buffer.HasData() ? buffer.GetDataCopy() : message.GetPayload();
        int index = 0;
        int value;
        while (index < message.GetPayload().Length)
        {
            try
            {
                byte headerByte = message.GetPayload()[index];
                index++;
                // The low five bits give a value, and 31 means continuation: each following byte
                // is added until one below 255 appears. For bytes 1F FF 02 the index ends at 3
                // with value 31+255+2=288.
                value = (headerByte & 0x1f);
                if (value == 31)
                {
                    int next;
                    do
                    {
                        next = message.GetPayload()[index];
                        value += next;
                        index++;
                    }
                    while (next == 255);
                }
            }
            catch
            {
                // Running past the payload end throws here, and the handler returns without adding
                // anything.
                return;
            }
        }
        byte[] array2 = new byte[array.Length];
        Array.Copy(array, array2, array.Length);
        ProtocolMessage result = new ProtocolMessage(message.IsCompressed(), array2);
        buffer.AddData(result);
    }
}
