using System;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

[Configuration(FormatKind.OptIn)]
[Label]
abstract class ByteBlockRecordBase : ImageHeaderBase, IVectorPathData
{
    [Serialized]
    private VectorPathData vectorPathData;
    [Serialized]
    private byte[] byteCode;
    /// <summary>
    /// Initializes a new instance of the <see cref="ByteBlockRecordBase"/> class.
    /// </summary>
    /// <param name="byteCode">The byte code.</param>
    protected ByteBlockRecordBase(byte[] byteCode)
    {
        // The given bytes become the snapshot as they are, so HasChanged reports a change if the
        // parsed data serializes to different bytes.
        this.byteCode = byteCode;
        this.vectorPathData = new VectorPathData(byteCode);
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ByteBlockRecordBase" /> class.
    /// </summary>     
    [DefaultConstructor]
    protected ByteBlockRecordBase()
    {
        this.vectorPathData = new VectorPathData();
        // Takes the snapshot at once so that a new record starts out unchanged.
        this.SaveSnapshot();
    }
    /// <summary>
    /// Gets or sets the paths.
    /// </summary>
    public VectorPathRecord[] Paths
    {
        get { return this.vectorPathData.Paths; }
        set { this.vectorPathData.Paths = value; }
    }
    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    public int Version 
    { 
        get 
        {
            // A stored version of 0 is reported as 3 while GetReserved returns 6. This class
            // always returns 6, so only a subclass override turns this off.
            if (this.vectorPathData.Version == 0 && this.GetReserved() == 6)
            {
                return 3;
            }
            return this.vectorPathData.Version;
        }
        set { this.vectorPathData.Version = value; }
    }
    public bool IsDisabled
    {
        get { return this.vectorPathData.IsDisabled; }
        set { this.vectorPathData.IsDisabled = value; }
    }
    public bool IsNotLinked
    {
        get { return this.vectorPathData.IsNotLinked; }
        set { this.vectorPathData.IsNotLinked = value; }
    }
    public bool IsInverted
    {
        get { return this.vectorPathData.IsInverted; }
        set { this.vectorPathData.IsInverted = value; }
    }
    /// <summary>
    /// Gets the signature.
    /// </summary>
    /// <returns>The signature.</returns>
    public override int GetSignature()
    {
        return 0x384b534d;
    }
    /// <summary>
    /// Gets the flags.
    /// </summary>
    /// <returns>The size of the path data.</returns>
    public override int GetFlags()
    {
        // Returns the size of the path data rather than a flag set.
        return vectorPathData.GetDataSize();
    }
    /// <summary>
    /// Gets the reserved value.
    /// </summary>
    /// <returns>The reserved value.</returns>
    public override int GetReserved()
    {
        return 6;
    }
    /// <summary>
    /// Writes the record to the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="length">The length.</param>
    public override void ReadFields(StreamContainer stream, int length)
    {
        // The start is taken after the signature, so the padding depends only on the length of the
        // path data.
        this.WriteSignature(stream);
        long start = stream.Position;
        Byte[] data = this.vectorPathData.ToBytes();
        stream.Write(data);
        Alignment.PadToAlignment(stream, start);
    }
    /// <summary>
    /// Determines whether this instance is modified.
    /// </summary>
    /// <returns></returns>
    internal bool HasChanged()
    {
        Byte[] current = this.vectorPathData.ToBytes();
        // A length difference counts as a change without comparing bytes. Two empty arrays count
        // as unchanged.
        if (this.byteCode.Length == current.Length)
        {
            for (int i = 0; i < current.Length; i++)
            {
                if (current[i] != this.byteCode[i])
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Generates the memory byte code.
    /// </summary>
    internal void SaveSnapshot()
    {
        this.byteCode = this.vectorPathData.ToBytes();
    }
}
