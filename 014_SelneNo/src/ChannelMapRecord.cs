/*
 * Keeps a channel table in a byte buffer and hands out Levels objects that stay linked to their
 * slots. The default constructor builds a 632-byte buffer: a big-endian 16-bit value at offset 0,
 * 29 default 10-byte entries from offset 2, then a color model name, two big-endian 16-bit ids and
 * 33 more default entries. GetOrCreateChannel turns a 10-byte slot into a Levels object, records
 * it in both dictionaries and subscribes OnChannelChanged, so each later change is copied back
 * into the same slot of Data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
///     Contains information about document channels.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ChannelMapRecord : BinaryPayload
{
    // Key - channel index, Value - channel levels.
    [JsonProperty] private Dictionary<int, Levels> usedChannels = new();

    /// <summary>
    ///     Key - channel levels, Value - channel index.
    /// </summary>
    [JsonProperty] private Dictionary<Levels, int> usedChannelsByIndex = new();

    public ChannelMapRecord(byte[] data) => Data = data;

    [JsonConstructor]
    public ChannelMapRecord()
    {
        Data = new byte[632];

        InitializeHeader();

        InitializeColorModel();
    }

    /// <summary>
    ///     Get number of visible channels
    /// </summary>
    public short ReadHeaderValue()
        => ByteOrderConverter.ReadInt16BigEndian(Data, 0);

    private void WriteHeaderValue(short value)
    {
        var bytes = ByteOrderConverter.Int16ToBigEndianBytes(value);
        bytes.CopyTo(Data, 0);
    }

    public override int GetSecondCode()
        => 0x6C65766C;

    public override int GetThirdCode()
    {
        var res = 0;
        // A null Data counts as length 0, so the result is AlignTo4(0) rather than an exception.
        if (Data != null)
            res += Data.Length;
        res = PaddingHelper.AlignTo4(res);
        return res;
    }

    public override int GetFourthCode()
        => 4;

    public Levels GetOrCreateChannel(int indexInArray)
    {
        // A cached non-null instance is returned, so repeated calls for one index share a single
        // Levels object and a single change subscription.
        if (usedChannels.ContainsKey(indexInArray))
        {
            if (usedChannels[indexInArray] != null)
            {
                return usedChannels[indexInArray];
            }
        }

        // The Levels object is built from a 10-byte copy of the slot, so its edits reach Data only
        // through OnChannelChanged.
        var channel = new Levels(ReadChannel(indexInArray));
        channel.AddChanged(OnChannelChanged);

        usedChannels.Add(indexInArray, channel);
        // The reverse map lets OnChannelChanged find the slot index from the sender alone.
        usedChannelsByIndex.Add(channel, indexInArray);

        return channel;
    }

    private void InitializeHeader()
    {
        // 29 entries of 10 bytes from offset 2 end exactly at byte 291, so the color model written
        // from 292 does not overlap them.
        WriteHeaderValue(2); // Number of used channels.
        FillDefaultChannels(2, 29);
    }

    private void InitializeColorModel()
    {
        var pos = 292;
        // The name bytes come from an encoding looked up at run time, so their length, and with it
        // where the ids and the 33 entries start, depends on that encoding.
        var nameBytes = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312534038)).GetBytes("RGB\0");
        var id1Bytes = ByteOrderConverter.Int16ToBigEndianBytes(3);
        var id2Bytes = ByteOrderConverter.Int16ToBigEndianBytes(0x3E);

        Array.Copy(nameBytes, 0, Data, pos, nameBytes.Length);
        Array.Copy(id1Bytes, 0, Data, pos + nameBytes.Length, id1Bytes.Length);
        Array.Copy(id2Bytes, 0, Data, pos + nameBytes.Length + id1Bytes.Length, id2Bytes.Length);

        // Default entries begin right after the name and the two 2-byte ids.
        var startPositionIndex = pos + nameBytes.Length + id1Bytes.Length + id2Bytes.Length;
        FillDefaultChannels(startPositionIndex, 33);
    }

    private void FillDefaultChannels(int startPosition, int count)
    {
        var zeroChannel = new byte[10];
        zeroChannel[3] = 0xFF; // Alpha max
        zeroChannel[7] = 0xFF; // Meta max
        zeroChannel[9] = 100;  // Percents

        // Entry i is written at startPosition + i * 10; in the header call, entry 28 covers bytes
        // 282 to 291.
        for (var i = 0; i < count; i++)
        {
            Array.Copy(zeroChannel, 0, Data, startPosition + i * 10, zeroChannel.Length);
        }
    }

    private byte[] ReadChannel(int index)
    {
        var byteChannel = new byte[10];
        // Slot index maps to offset 2 + index * 10, skipping the 2-byte header value: slot 0
        // starts at 2, slot 3 at 32.
        Array.Copy(Data, 2 + index * 10, byteChannel, 0, 10);
        return byteChannel;
    }

    private void WriteChannel(byte[] channel, int index)
    {
        Array.Copy(channel, 0, Data, 2 + index * 10, 10);
    }

    private void OnChannelChanged(object sender, EventArgs e)
    {
        var pal = (Levels)sender;
        // Only Levels objects registered by GetOrCreateChannel are in the reverse map.
        var index = usedChannelsByIndex[pal];
        var channel = pal.GetData();
        WriteChannel(channel, index);
    }
}
