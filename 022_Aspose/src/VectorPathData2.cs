using System;
using System.Collections.Generic;

using Aspose.PSD.FileFormats.Core.VectorPaths;

/// <summary>
/// Represents path data of a vector mask or shape.
/// </summary>
internal sealed class VectorPathData2 : IVectorPathData
{
    /// <summary>
    /// The reserved byte is kept so that a record read from bytes is written back unchanged.
    /// </summary>
    private readonly byte _reserved;
    private List<VectorPathRecord> _paths;
    private int _version;
    private bool _isDisabled;
    private bool _isNotLinked;
    private bool _isInverted;

    /// <summary>
    /// Creates an instance of <see cref="VectorPathData2" /> class.
    /// </summary>
    public VectorPathData2(byte[] buffer)
    {
        // Layout: a 4-byte big-endian version, three flag bytes and one reserved byte, then fixed
        // 26-byte path records. The buffer must hold at least 8 bytes.
        this.Version = BigEndianConverter.ReadInt32((IList<byte>)buffer, 0);
        this.IsInverted = Convert.ToBoolean(buffer[4]);
        this.IsNotLinked = Convert.ToBoolean(buffer[5]);
        this.IsDisabled = Convert.ToBoolean(buffer[6]);
        this._reserved = buffer[7];

        // Bytes at the end that do not fill a whole record are dropped. For example, 62 bytes
        // gives (62 - 8) / 26 = 2 records.
        var recordsCount = (buffer.Length - 8) / 26;
        this._paths = new List<VectorPathRecord>(recordsCount);
        for (int i = 0; i < recordsCount; i++)
        {
            var pathRecordBuffer = new byte[26];
            Buffer.BlockCopy(buffer, 8 + i * 26, pathRecordBuffer, 0, 26);
            this._paths.Add(VectorPathRecordFactory.ProducePathRecord(pathRecordBuffer));
        }
    }

    /// <summary>
    /// Creates an instance of <see cref="VectorPathData2" /> class.
    /// </summary>
    public VectorPathData2()
    {
        this._paths = new List<VectorPathRecord>(0);
    }

    /// <summary>Gets or sets the array of the path records.</summary>
    /// <value>The array of the path records.</value>
    public VectorPathRecord[] Paths
    {
        get
        {
            // A copy is returned, so changing the array does not affect the stored records.
            return this._paths.ToArray();
        }

        set
        {
            if (value != null)
            {
                // Setting null stores an empty list, so Paths never returns null.
                this._paths = new List<VectorPathRecord>(value);
            }
            else
            {
                this._paths = new List<VectorPathRecord>(0);
            }
        }
    }

    /// <summary>Gets or sets path version.</summary>
    /// <value>The path version.</value>
    public int Version
    {
        get { return this._version; }
        set { this._version = value; }
    }

    /// <summary>Gets or sets the flag that identifies that this path should be skipped.</summary>
    /// <value>Is disabled.</value>
    public bool IsDisabled
    {
        get { return this._isDisabled; }
        set { this._isDisabled = value; }
    }

    /// <summary>Gets or sets the flag that identifies that this path does not linked.</summary>
    /// <value>Is not linked.</value>
    public bool IsNotLinked
    {
        get { return this._isNotLinked; }
        set { this._isNotLinked = value; }
    }

    /// <summary>Gets or sets the flag that identifies that this path would be inverted (XOR).</summary>
    /// <value>Is inverted.</value>
    public bool IsInverted
    {
        get { return this._isInverted; }
        set { this._isInverted = value; }
    }

    /// <summary>
    /// Gets the length of the vector path data record.
    /// </summary>
    /// <returns>The length of the record.</returns>
    public int GetPayloadLength()
    {
        int length = 8 + this._paths.Count * 26;
        // An odd record count adds 2 padding bytes, keeping the length a multiple of 4. For
        // example, 1 record gives 8 + 26 + 2 = 36.
        length += (this._paths.Count % 2) == 0 ? 0 : 2; // padding
        return length;
    }

    /// <summary>
    /// Converts the instance to a byte array.
    /// </summary>
    /// <returns>The serialized bytes.</returns>
    internal byte[] ToBytes()
    {
        var buffer = new byte[GetPayloadLength()];

        var versionBytes = BigEndianConverter.ToBytes(this.Version);
        buffer[0] = versionBytes[0];
        buffer[1] = versionBytes[1];
        buffer[2] = versionBytes[2];
        buffer[3] = versionBytes[3];
        buffer[4] = Convert.ToByte(this.IsInverted ? 1 : 0);
        buffer[5] = Convert.ToByte(this.IsNotLinked ? 1 : 0);
        buffer[6] = Convert.ToByte(this.IsDisabled ? 1 : 0);
        buffer[7] = this._reserved;

        for (int i = 0; i < this._paths.Count; i++)
        {
            var bufferItem = VectorPathRecordFactory.WrapPathRecord(this._paths[i]);
            var subBuffer = bufferItem.ToBytes();
            // Record bytes go directly after the header; padding bytes at the end stay zero.
            Buffer.BlockCopy(subBuffer, 0, buffer, 8 + i * 26, 26);
        }

        return buffer;
    }
}
