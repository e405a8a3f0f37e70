using System;

/// <summary>
/// Equality compares tag, offset and data. The hash code combines the same three, including every
/// data byte.
/// </summary>
internal sealed class TaggedField : ICloneable
{
    private ushort tag;
    private uint offset;
    private byte[] data;
    private readonly object syncRoot = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="TaggedField"/> class.
    /// </summary>
    public TaggedField()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TaggedField"/> class.
    /// </summary>
    /// <param name="obj">The obj.</param>
    /// <exception cref="ArgumentNullException"></exception>
    public TaggedField(TaggedField obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312877218));
        }

        tag = obj.tag;
        offset = obj.offset;
        data = BinaryPacker.PackToBytes(obj.data);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TaggedField"/> class.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="data">The data.</param>
    public TaggedField(ushort tag, uint offset, byte[] data = null)
    {
        this.tag = tag;
        this.offset = offset;
        this.data = data;
    }

    /// <summary>
    /// Gets or sets the tag.
    /// </summary>
    public ushort Tag
    {
        get
        {
            return tag;
        }
        set
        {
            tag = value;
        }
    }

    /// <summary>
    /// Gets or sets the offset.
    /// </summary>
    public uint Offset
    {
        get
        {
            return offset;
        }
        set
        {
            offset = value;
        }
    }

    /// <summary>
    /// Gets or sets the field data.
    /// </summary>
    public byte[] Data
    {
        get
        {
            lock (syncRoot)
            {
                // The lock guards only the reference swap. Callers receive the stored array itself
                // and can change its contents.
                return data;
            }
        }

        set
        {
            lock (syncRoot)
            {
                data = value;
            }
        }
    }

    /// <summary>
    /// Gets or sets the size of the field.
    /// </summary>
    /// <value>The size of the field.</value>
    public int FieldSize
    {
        get
        {
            if (Data == null)
            {
                // A value of -1 marks missing data, which is distinct from 0 for an empty array.
                return -1;
            }

            return Data.Length;
        }
    }

    /// <summary>
    /// Implements the equality operator.
    /// </summary>
    /// <param name="objA"></param>
    /// <param name="objB"></param>
    /// <returns></returns>
    public static bool operator ==(TaggedField objA, TaggedField objB)
    {
        // The casts to object avoid calling this operator recursively. Two nulls are equal, and
        // exactly one null is unequal.
        if ((object)objA != null)
        {
            if ((object)objB != null)
            {
                return objA.HasSameContent(objB);
            }

            return false;
        }

        return (object)objB == null;
    }

    /// <summary>
    /// Implements the inequality operator.
    /// </summary>
    /// <param name="objA"></param>
    /// <param name="objB"></param>
    /// <returns></returns>
    public static bool operator !=(TaggedField objA, TaggedField objB)
    {
        return !(objA == objB);
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj is TaggedField)
        {
            return HasSameContent((TaggedField)obj);
        }

        return false;
    }

    /// <summary>
    /// Determines whether the specified field has the same tag, offset and data.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public bool HasSameContent(TaggedField obj)
    {
        // obj must not be null, because its fields are read directly.
        if (tag != obj.tag)
        {
            return false;
        }
        if (offset != obj.offset)
        {
            return false;
        }
        return ArrayUtils2.ArrayEquals(data, obj.data);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
        // For tag 1, offset 0 and no data, the hash is 17*23+1 = 392, then 392*23+0 = 9016.
        // Arithmetic wraps on overflow. Because changing Data changes the hash, the field must not
        // be mutated while used as a hash key.
        int hash = 17;
        hash = hash * 23 + tag.GetHashCode();
        hash = hash * 23 + offset.GetHashCode();
        lock (syncRoot)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    hash = hash * 23 + data[i].GetHashCode();
                }
            }
        }

        return hash;
    }

    public TaggedField Duplicate()
    {
        return new TaggedField(this);
    }

    object ICloneable.Clone()
    {
        return Duplicate();
    }

    public byte[] GetIdentity()
    {
        lock (syncRoot)
        {
            // Only the data length is packed, not the bytes. Null data counts as length 0, so it
            // gives the same identity as an empty array.
            int buffSize = data?.Length ?? 0;
            return BinaryPacker.PackToBytes(tag, offset, buffSize);
        }
    }
}
