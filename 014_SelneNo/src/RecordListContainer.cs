using System.Collections.Generic;

/// <summary>
/// Represents object.
/// </summary>
internal sealed class RecordListContainer : Box2
{
    private List<Box2> objects;

    private List<Box2> children;

    /// <summary>
    /// Initializes a new instance of the <see cref="RecordListContainer"/> class.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="length">The length.</param>
    /// <param name="start">The start bit position.</param>
    public RecordListContainer(BitReader4 reader, ulong length, ulong start)
        : base(BlockKind.Object, length)
    {
        this.objects = new List<Box2>();
        while (reader.GetBitPosition() < start + length * 8)
        {
            this.objects.Add(new CountedUIntArray(reader));
        }

        this.SetChildren(new List<Box2>(this.objects));
    }

    public string Describe13()
    {
        return string.Format(StringTable.GetString(1523032526), this.type);
    }

    /// <summary>
    /// Gets the available objects.
    /// </summary>
    /// <returns>The child objects.</returns>
    public List<Box2> GetChildren()
    {
        return this.children;
    }

    /// <summary>
    /// Sets the available objects.
    /// </summary>
    /// <param name="availableObjects">The available objects.</param>
    public void SetChildren(List<Box2> availableObjects)
    {
        this.children = availableObjects;
    }
}
