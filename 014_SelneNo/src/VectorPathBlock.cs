/*
 * Holds a vector path block: an 8-byte header with a big-endian version, three flag bytes and an
 * eighth byte kept as read, followed by 26-byte path records. The byte constructor parses this
 * layout, GetBytes rebuilds it, and JSON serialization uses opt-in members.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Core.VectorPaths;
using Newtonsoft.Json;

[JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class VectorPathBlock : IVectorPathData
{
    /// <summary>
    /// Only members marked JsonProperty are serialized, so the eighth byte and the record list go
    /// through their private fields while Paths is left out.
    /// </summary>
    [JsonProperty]
    private byte TheEighthByte;
    [JsonProperty]
    private List<VectorPathRecord> records;
    private int version;
    private bool isDisabled;
    private bool isNotLinked;
    private bool isInverted;

    public VectorPathBlock(byte[] srcData)
    {
        this.Version = ByteOrderConverter.ReadInt32BigEndian(srcData, 0);
        this.IsInverted = Convert.ToBoolean(srcData[4]);
        this.IsNotLinked = Convert.ToBoolean(srcData[5]);
        this.IsDisabled = Convert.ToBoolean(srcData[6]);
        this.TheEighthByte = srcData[7];
        // Trailing bytes shorter than a record are ignored: 60 bytes give (60-8)/26 = 2 records,
        // and 70 bytes still give 2. The array needs at least 8 bytes for the header reads.
        var nPaths = (srcData.Length - 8) / 26;
        this.records = new List<VectorPathRecord>(nPaths);
        var factory = new VectorPathRecordFactory();
        for (int i = 0; i < nPaths; i++)
        {
            byte[] pathData = new byte[26];
            Buffer.BlockCopy(srcData, 8 + i * 26, pathData, 0, pathData.Length);
            this.records.Add(factory.ProducePathRecord(pathData));
        }
    }

    [JsonConstructor]
    public VectorPathBlock()
    {
        this.records = new List<VectorPathRecord>(0);
    }

    public VectorPathRecord[] Paths
    {
        get
        {
            // ToArray returns a new array; the setter also builds its own list and turns null into
            // an empty one.
            return this.records.ToArray();
        }

        set
        {
            if (value != null)
            {
                this.records = new List<VectorPathRecord>(value);
            }
            else
            {
                this.records = new List<VectorPathRecord>(0);
            }
        }
    }

    [JsonPropertyAttribute]
    public int Version
    {
        get => version;
        set => version = value;
    }

    [JsonPropertyAttribute]
    public bool IsDisabled
    { 
        get => isDisabled;
        set => isDisabled = value;
    }

    [JsonPropertyAttribute]
    public bool IsNotLinked
    { 
        get => isNotLinked;
        set => isNotLinked = value;
    }

    [JsonPropertyAttribute]
    public bool IsInverted
    { 
        get => isInverted;
        set => isInverted = value;
    }

    public int GetLength()
    {
        // An odd record count adds 2 bytes of padding: one record gives 8+26+2 = 36 bytes, and two
        // give 60.
        return 8 + records.Count * 26 + (records.Count % 2 == 0 ? 0 : 2);
    }

    internal byte[] GetBytes()
    {
        var res = new byte[this.GetLength()];
        var version = ByteOrderConverter.Int32ToBigEndianBytes(Version);
        res[0] = version[0];
        res[1] = version[1];
        res[2] = version[2];
        res[3] = version[3];
        res[4] = Convert.ToByte(this.IsInverted);
        res[5] = Convert.ToByte(this.IsNotLinked);
        res[6] = Convert.ToByte(this.IsDisabled);
        res[7] = this.TheEighthByte;
        for (int j = 0; j < this.records.Count; j++)
        {
            // Each record fills exactly 26 bytes at offset 8 + j*26, and any padding bytes stay
            // zero.
            Buffer.BlockCopy(this.records[j].GetBytes(), 0, res, 8 + j * 26, 26);
        }
        return res;
    }
}
