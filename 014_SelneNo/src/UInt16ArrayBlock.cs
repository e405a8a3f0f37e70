using System;
using System.IO;
using System.Text;

/// <summary>
/// UInt16ArrayBlock class.
/// </summary>
[ConfigurationAttribute(FormatKind.Binary)]
internal sealed class UInt16ArrayBlock : LazyValue<ushort[]>
{
    /// <summary>
    /// Initializes a new instance of the UInt16ArrayBlock class.
    /// </summary>
    /// <param name="dataReader">The data stream.</param>
    /// <param name="startPosition">The list start position.</param>
    public UInt16ArrayBlock(Stream dataReader, int startPosition)
        : base(dataReader, startPosition)
    {
    }

    /// <summary>
    /// Initializes a new instance of the UInt16ArrayBlock class.
    /// </summary>
    /// <param name="dataReader">The data stream.</param>
    /// <param name="startPosition">The list start position.</param>
    /// <param name="length">The list length</param>
    public UInt16ArrayBlock(Stream dataReader, long startPosition, long length)
        : base(dataReader, startPosition, length)
    {
    }

    /// <summary>
    /// Initializes a new instance of the UInt16ArrayBlock class.
    /// </summary>
    [DefaultConstructorAttribute]
    protected UInt16ArrayBlock() : base() { }

    /// <summary>
    /// Returns integer values from the list.
    /// </summary>
    protected override ushort[] CreateValue()
    {
        // Items count
        ushort[] values = new ushort[this.GetLength() / 2];

        BinaryReader reader = this.GetReader();

        reader.BaseStream.Position = this.GetOffset();

        for (int i = 0; i < values.Length; i++)
        {
            values[i] = reader.ReadUInt16();
        }

        return values;
    }

    /// <summary>
    /// Returns string presentation of the list.
    /// </summary>
    /// <returns>String presentation of the list.</returns>
    public override string ToString()
    {
        int maxStringLength = 4194304;

        if (this.GetLength() < maxStringLength)
        {
            maxStringLength = this.GetLength();
        }

        StringBuilder sb = new StringBuilder(maxStringLength);

        ushort[] values = this.GetValue();

        for (int i = 0; i < values.Length; i++)
        {
            sb.Append(values[i]).Append(' ');
        }

        sb.Length = Math.Max(0, sb.Length - 1);

        return sb.ToString();
    }
}
