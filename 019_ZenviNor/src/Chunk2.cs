using System;
using System.IO;

/// <summary>
/// Defines the <see cref="Chunk2" />
/// </summary>
internal abstract class Chunk2 : ShallowCopyable
{
    /// <summary>
    /// Defines the version
    /// </summary>
    private short version;

    /// <summary>
    /// Defines the owner
    /// </summary>
    private BitDepth owner;

    /// <summary>
    /// Defines the index
    /// </summary>
    private int index = 0;

    /// <summary>
    /// The GetIndex
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetIndex() { return index; }

    /// <summary>
    /// The SetIndex
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetIndex(int value) { index = value; }

    /// <summary>
    /// The GetVersion
    /// </summary>
    /// <returns>The <see cref="short"/></returns>
    public short GetVersion() { return version; }

    /// <summary>
    /// The SetVersion
    /// </summary>
    /// <param name="value">The value<see cref="short"/></param>
    public void SetVersion(short value)
    {
        // Only version 1 is accepted; any other value throws and leaves the stored version
        // unchanged.
        if (value != 1)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923761740), ResourceStrings2.GetString(-923761735));
        }

        version = value;
    }

    /// <summary>
    /// The GetOwner
    /// </summary>
    /// <returns>The <see cref="BitDepth"/></returns>
    public BitDepth GetOwner() { return owner; }

    /// <summary>
    /// The SetOwner
    /// </summary>
    /// <param name="value">The value<see cref="BitDepth"/></param>
    public void SetOwner(BitDepth value) { owner = value; }

    /// <summary>
    /// The WriteData
    /// </summary>
    /// <param name="writer">The writer<see cref="BinaryWriter"/></param>
    internal abstract void WriteBody(BinaryWriter writer);
}
