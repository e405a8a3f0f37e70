/// <summary>
/// An item whose equality and hash depend only on its 32-bit key and its exact runtime type.
/// </summary>
internal sealed class HashKeyItem : ItemBase
{
    private uint key;

    internal HashKeyItem()
    {
        ajyi(EmfPlusRecordType.EmfPlusBeginContainerNoParams);
    }

    internal uint GetKey()
    {
        return this.key;
    }

    internal void SetKey(uint value)
    {
        this.key = value;
    }

    /// <summary>
    /// Expects a non-null other; Equals checks null and type before it calls this.
    /// </summary>
    protected bool KeyEquals(HashKeyItem other)
    {
        return this.GetKey() == other.GetKey();
    }

    public override bool Equals(object obj)
    {
        if (null == obj)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.KeyEquals((HashKeyItem)obj);
    }

    public override int GetHashCode()
    {
        // Reinterprets the key's bits as an int, so key 0xFFFFFFFF hashes to -1, and equal keys
        // always give equal hashes.
        return unchecked((int)((uint)this.GetKey()));
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923732406);
        string baseText = base.ToString();
        // Combines the base object's text and the key through a resource format string.
        string text = string.Format(format, baseText, this.GetKey());
        return text;
    }

    internal override int GetKeyKind()
    {
        return 4;
    }
}
