/*
 * Expands a run-length encoded payload into a segment buffer, as the handler registered under type
 * id 5. The payload is a series of records, each a code byte and a 16-bit count. Codes 0–3 carry a
 * literal block passed on to the handler with that id. Code 4 appends zero-filled blocks, code 5
 * appends repeats of the buffer's current data, and any other code ends decoding.
 */
using System;

sealed class RunLengthDecoder6 : TypeHandler
{
    internal override int GetTypeId()
    {
        return 5;
    }

    internal override void Apply(ProtocolMessage flagInfo, ref SegmentBuffer data)
    {
        if (data == null || flagInfo == null)
        {
            return;
        }
        int index = 0;
        // Every interleaveSkip-th appended block, counted across all records, is flagged and the
        // counter restarts; with a capacity of 3, blocks 3, 6 and 9 are flagged.
        int interleaveSkip = data.GetCapacity();

        byte code = 0;
        UInt32 dataLength = 0;
        UInt32 cnt = 0;
        try
        {
            while (index < flagInfo.GetPayload().Length)
            {
                code = flagInfo.GetPayload()[index];
                // The count follows the code byte. A record cut short makes this throw, and the
                // catch below turns that into an early stop that keeps the blocks already added.
                UInt16 value = BitConverter.ToUInt16(flagInfo.GetPayload(), index + 1);
                index += 3;

                dataLength = value;

                //Data blocks
                if (code < 4)
                {
                    //data length
                    var length = (int)Math.Min(dataLength, flagInfo.GetPayload().Length - index);
                    // The literal length is clipped to the bytes left in the payload, so a
                    // too-large count cannot read past its end.
                    var dataBlock = new byte[length];
                    Array.Copy(flagInfo.GetPayload(), index, dataBlock, 0, length);
                    cnt++;
                    var isInterleave = cnt == interleaveSkip;
                    if (isInterleave) cnt = 0;
                    //add data block
                    TypeHandler.FindById(code).Apply(new ProtocolMessage(isInterleave, dataBlock), ref data);
                    //skip data
                    index += length;
                }
                else if (code == 4)
                {
                    // Each zero block is as long as the buffer's current offset, and one array
                    // instance serves every repeat.
                    var value2 = new byte[data.GetOffset()];
                    for (int i = 0; i < dataLength; i++)
                    {
                        cnt++;
                        var isInterleave = cnt == interleaveSkip;
                        if (isInterleave) cnt = 0;
                        data.AddData(new ProtocolMessage(isInterleave, value2));
                    }
                }
                else if (code == 5)
                {
                    // The same copied array is added for every repeat.
                    var value2 = data.GetDataCopy();
                    for (int i = 0; i < dataLength; i++)
                    {
                        cnt++;
                        var isInterleave = cnt == interleaveSkip;
                        if (isInterleave) cnt = 0;
                        data.AddData(new ProtocolMessage(isInterleave, value2));
                    }
                }
                else
                    break;
            }
        }
        catch
        {
            //skip somthing wrong
        }
    }
}
