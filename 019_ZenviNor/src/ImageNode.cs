/// <summary>
/// Carries a flag word, an enabled setting kept through the base's indexed accessors, and an array
/// of drawing layers, with equality over the inherited key, the flag word and the layers.
/// </summary>
internal sealed class ImageNode : KeyedEntity2
{
    private uint flags;
    private DrawingLayerBase[] items;

    internal ImageNode()
    {
        ajyi(EmfPlusRecordType.EmfPlusFillRects);
    }

    /// <summary>
    /// Reads index 14 through the base's ajyr; the setter below writes that same index through
    /// ajyt, so the two must keep the same number.
    /// </summary>
    public bool IsEnabled()
    {
        return ajyr(14);
    }

    public void IsEnabled(bool value)
    {
        ajyt(14, value);
    }

    public uint Flags()
    {
        return flags;
    }

    public void Flags(uint value)
    {
        flags = value;
    }

    public DrawingLayerBase[] Items()
    {
        return items;
    }

    public void Items(DrawingLayerBase[] value)
    {
        items = value;
    }

    /// <summary>
    /// Compares the key first, then the flag word, then the item arrays through
    /// TextLayout2.ArraysEqual; Equals has already made sure other has the same runtime type.
    /// </summary>
    protected bool AreContentsEqual(ImageNode other)
    {
        if (GetKey() != other.GetKey())
            return false;
        if (flags != other.flags)
            return false;
        return TextLayout2.ArraysEqual(items, other.items);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != GetType())
            return false;
        return AreContentsEqual((ImageNode)obj);
    }

    public override int GetHashCode()
    {
        // Mixes the key, the flag word and the item array with the factor 397; the array adds the
        // hash of its contents, and a null array adds 0.
        return (GetKey() * 397 ^ (int)flags) * 397 ^ ArrayHelper.GetArrayHashCode(items);
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922809663), base.ToString(), flags, items);
    }

    /// <summary>
    /// Starts at 8 and adds each layer's own weight, so a null array gives 8 and two layers
    /// weighing 3 and 5 give 16.
    /// </summary>
    internal override int ComputeWeight()
    {
        int weight = 8;
        if (Items() != null)
        {
            foreach (DrawingLayerBase layer in Items())
                weight += layer.ComputeWeight();
        }

        return weight;
    }
}
