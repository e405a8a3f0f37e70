/*
 * Base for stream blocks identified by a ClassIdentifier key, which the constructor and setter
 * never let be null. Subclasses supply the size, the alignment and the body writing. Load writes
 * the key followed by the body, while Save writes the body alone. Static helpers find or replace
 * blocks in a list by comparing their keys' class names.
 */
using SelneNo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal abstract class KeyedStreamBlock
{
    [JsonProperty]
    private ClassIdentifier keyName;

    public abstract int GetSize();

    public abstract int GetAlignment();

    protected abstract void WriteBody(StreamContainer stream);

    public KeyedStreamBlock(ClassIdentifier keyName)
    {
        if (keyName == null)
        {
            throw new ArgumentNullException("keyName");
        }

        this.keyName = keyName;
    }

    public ClassIdentifier GetKeyName()
    {
        return keyName;
    }

    public void SetKeyName(ClassIdentifier value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("keyName");
        }

        keyName = value;
    }

    public void Load(StreamContainer stream)
    {
        keyName.WriteTo(stream);
        WriteBody(stream);
    }

    public void Save(StreamContainer stream)
    {
        WriteBody(stream);
    }

    public virtual int GetLength()
    {
        // A fixed 4 is added to the key's total length; for example, a key of length 10 gives 14.
        int length = 4;
        if (keyName != null)
        {
            length += keyName.GetTotalLength();
        }

        return length;
    }

    /// <summary>
    /// Returns the first block whose key class name equals key, cast to T. A match of another type
    /// throws InvalidCastException, and no match returns null.
    /// </summary>
    internal static T FindByKey<T>(string key, IList<KeyedStreamBlock> blocks) where T : KeyedStreamBlock
    {
        using IEnumerator<KeyedStreamBlock> enumerator = blocks.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyedStreamBlock current = enumerator.Current;
            if (current.GetKeyName().GetClassName() == key)
            {
                return (T)current;
            }
        }

        return null;
    }

    /// <summary>
    /// A block whose class name matches is replaced in place and keeps its index; otherwise the new
    /// block is appended. A list built only through this method therefore holds one block per name.
    /// </summary>
    internal static void AddOrReplace(KeyedStreamBlock block, List<KeyedStreamBlock> blocks)
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            if (blocks[i].GetKeyName().GetClassName() == block.GetKeyName().GetClassName())
            {
                blocks[i] = block;
                return;
            }
        }

        blocks.Add(block);
    }
}
