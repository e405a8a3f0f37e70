/*
 * Wraps VectorPathData as a PSD binary record and forwards the path list, version and flag
 * properties to it. The wrapped buffer holds 8 bytes ahead of the record data. The byte
 * constructor inserts them, GetDataLength subtracts them and WriteData skips them, so all three
 * must change together.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

[ConfigurationAttribute(FormatKind.Binary)]
[Label]
internal sealed class PsdVectorPathData : BinaryRecord, IVectorPathData
{
    [Serialized]
    private VectorPathData pathData;

    /// <summary>
    /// pathData stays null after this constructor, so the forwarding members need it set first.
    /// </summary>
    [DefaultConstructor]
    public PsdVectorPathData()
    {
    }

    public PsdVectorPathData(byte[] data)
    {
        SetFlags(1025);
        // The data is copied after 8 zero bytes, so 100 input bytes make a 108-byte buffer.
        byte[] buffer = new byte[data.Length + 8];
        Buffer.BlockCopy(data, 0, buffer, 8, data.Length);
        pathData = new VectorPathData(buffer);
    }

    public override int GetDataLength()
    {
        return pathData.GetDataSize() - 8;
    }

    public override int GetFixedLength()
    {
        return 6;
    }

    public VectorPathRecord[] Paths
    {
        get { return pathData.Paths; }
        set { pathData.Paths = value; }
    }

    public int Version
    {
        get { return pathData.Version; }
        set { pathData.Version = value; }
    }

    public bool IsDisabled
    {
        get { return pathData.IsDisabled; }
        set { pathData.IsDisabled = value; }
    }

    public bool IsNotLinked
    {
        get { return pathData.IsNotLinked; }
        set { pathData.IsNotLinked = value; }
    }

    public bool IsInverted
    {
        get { return pathData.IsInverted; }
        set { pathData.IsInverted = value; }
    }

    protected override void WriteData(StreamContainer stream)
    {
        byte[] bytes = pathData.ToBytes();
        stream.Write(bytes, 8, bytes.Length - 8);
    }
}
