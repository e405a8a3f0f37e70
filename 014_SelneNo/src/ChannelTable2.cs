/*
 * Keeps one 256-entry byte table per channel, starting from the tables that CreateIdentityTables
 * returns, and counts a channel as set only while its table differs from the identity. Two layouts
 * are produced: __nced0ebfe513b04d3febf26d1 writes a version, a BuildMask mask and the set tables,
 * which SetChannelData reads back, and SuffixBytes writes a signature header followed by one
 * numbered record for each set channel.
 */
using SelneNo;
using System;

[TagAttribute]
internal sealed class ChannelTable2 : ChannelCodec
{
    private readonly byte[][] tables;

    internal ChannelTable2(int channelCount)
        : base(channelCount)
    {
        tables = ChannelCodec.CreateIdentityTables(channelCount);
    }

    /// <summary>
    /// Size of the mask layout is 2 version bytes, 4 mask bytes and 256 bytes per set channel, so
    /// two set channels give 6 + 512 = 518.
    /// </summary>
    internal override int BlockCount()
    {
        return 6 + CountSetChannels() * 256;
    }

    /// <summary>
    /// Size of the signed layout is a 10-byte header and a 258-byte record per set channel, so two
    /// set channels give 10 + 516 = 526.
    /// </summary>
    internal override int ChannelCount()
    {
        return 10 + CountSetChannels() * 258;
    }

    public void SetEntry(int channel, byte index, byte value)
    {
        tables[channel][index] = value;
    }

    public byte GetEntry(int channel, byte index)
    {
        return tables[channel][index];
    }

    public void SetIdentityEntry(int channel, byte index)
    {
        tables[channel][index] = index;
    }

    public void SetChannel(int channel, byte[] table)
    {
        // Only full 256-entry tables are taken, so any byte index stays in range; the array is
        // stored by reference, so later changes by the caller show up here.
        if (table.Length != 256)
            throw new ResourceException2(StringDecoder.DecodeString(312979191));
        tables[channel] = table;
    }

    internal override byte[] __nced0ebfe513b04d3febf26d1()
    {
        byte[] result = new byte[BlockCount()];
        byte[] version = ByteOrderConverter.Int16ToBigEndianBytes(1);
        Array.Copy(version, 0, result, 0, version.Length);
        byte[] mask = ByteOrderConverter.Int32ToBigEndianBytes(BuildMask());
        Array.Copy(mask, 0, result, 2, mask.Length);
        int written = 0;
        for (int i = 0; i < tables.Length; i++)
        {
            if (IsChannelSet(i))
            {
                byte[] table = tables[i];
                Array.Copy(table, 0, result, 6 + written * 256, table.Length);
                written++;
            }
        }

        return result;
    }

    internal override byte[] SuffixBytes()
    {
        // The version and count go to fixed offsets 4 and 6, while records start at
        // signature.Length + 6 and ChannelCount reserves 10 header bytes, so these sizes agree
        // only when the signature encodes to 4 bytes.
        byte[] signature = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312534038)).GetBytes(StringDecoder.DecodeString(312979168));
        int headerLength = signature.Length + 2 + 4;
        byte[] result = new byte[ChannelCount()];
        Array.Copy(signature, 0, result, 0, signature.Length);
        byte[] versionBytes = ByteOrderConverter.Int16ToBigEndianBytes(3);
        Array.Copy(versionBytes, 0, result, 4, versionBytes.Length);
        byte[] countBytes = ByteOrderConverter.Int32ToBigEndianBytes(CountSetChannels());
        Array.Copy(countBytes, 0, result, 6, countBytes.Length);
        byte[] record = new byte[258];
        int written = 0;
        for (short channel = 0; channel < GetChannelLimit(); channel++)
        {
            if (IsChannelSet(channel))
            {
                byte[] table = tables[channel];
                byte[] channelBytes = ByteOrderConverter.Int16ToBigEndianBytes(channel);
                Array.Copy(channelBytes, 0, record, 0, channelBytes.Length);
                Array.Copy(table, 0, record, 2, table.Length);
                Array.Copy(record, 0, result, headerLength + written * 258, record.Length);
                written++;
            }
        }

        return result;
    }

    internal override byte[][] ChannelTables()
    {
        byte[][] array = new byte[MaxChannelCount][];
        for (int i = 0; i < MaxChannelCount; i++)
            array[i] = tables[i];
        return array;
    }

    internal override void SetChannelData(byte[] data)
    {
        // The 2-byte version is skipped without being read; tables follow from offset 6 in
        // increasing channel order, one for each set mask bit, and channels whose bit is clear
        // keep their current table.
        int mask = ByteOrderConverter.ReadInt32BigEndian(data, 2);
        int offset = 6;
        for (int i = 0; i < MaxChannelCount; i++)
        {
            if (TestBit(mask, i))
            {
                byte[] array = new byte[256];
                Array.Copy(data, offset, array, 0, array.Length);
                offset += 256;
                tables[i] = array;
            }
        }
    }

    /// <summary>
    /// Returns true at the first entry that differs from its index, so a table equal to the
    /// identity is left out of both layouts.
    /// </summary>
    protected override bool IsChannelSet(int channel)
    {
        byte[] array = tables[channel];
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] != i)
                return true;
        }

        return false;
    }

    protected override int GetChannelLimit()
    {
        return tables.Length;
    }

    private int CountSetChannels()
    {
        int count = 0;
        for (int i = 0; i < GetChannelLimit(); i++)
        {
            if (IsChannelSet(i))
                count++;
        }

        return count;
    }
}
