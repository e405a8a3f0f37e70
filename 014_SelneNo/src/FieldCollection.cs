using Newtonsoft.Json;
using System.Linq;
using System;

/// <summary>
/// Collection of tagged fields.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class FieldCollection : ICloneable
{
    /// <summary>
    /// The processor lock.
    /// </summary>
    private readonly object syncRoot = new object();

    /// <summary>
    /// The fields.
    /// </summary>
    [JsonProperty]
    private System.Collections.Generic.List<TaggedField> fields = new System.Collections.Generic.List<TaggedField>();

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldCollection"/> class.
    /// </summary>
    [JsonConstructor]
    public FieldCollection()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldCollection"/> class.
    /// </summary>
    /// <param name="fields">The fields.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="fields"/> is <c>null</c>.
    /// </exception>
    public FieldCollection(System.Collections.Generic.List<TaggedField> fields)
    {
        // The list is kept as passed, not copied, so the caller and this collection share it.
        if (fields == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312877189));
        }

        this.fields = fields;
    }

    /// <summary>
    /// Gets the fields.
    /// </summary>
    /// <returns>The fields.</returns>
    public System.Collections.Generic.List<TaggedField> GetFields()
    {
        lock (this.syncRoot)
        {
            // The lock covers only reading the reference. The caller's later use of the returned
            // list is outside it.
            return this.fields;
        }
    }

    /// <summary>
    /// Gets the fields count.
    /// </summary>
    /// <returns>The fields count.</returns>
    public int GetFieldCount()
    {
        lock (this.syncRoot)
        {
            return this.fields.Count;
        }
    }

    /// <summary>
    /// Gets or sets the fields by specified index.
    /// </summary>
    /// <value>
    /// The fields.
    /// </value>
    /// <param name="i">The index.</param>
    /// <returns>Field value.</returns>
    public TaggedField this[int i]
    {
        get
        {
            lock (this.syncRoot)
            {
                return this.fields[i];
            }
        }

        set
        {
            lock (this.syncRoot)
            {
                this.fields[i] = value;
            }
        }
    }

    /// <summary>
    /// Implements the operand ==.
    /// </summary>
    /// <param name="a">The a.</param>
    /// <param name="b">The b.</param>
    /// <returns>The result of operation.</returns>
    public static bool operator ==(FieldCollection a, FieldCollection b)
    {
        // Two nulls are equal, and a null against a non-null is not. Only two instances reach the
        // content comparison.
        if (object.ReferenceEquals(a, null))
        {
            return object.ReferenceEquals(b, null);
        }

        // a is non-null here, so this always yields false.
        if (object.ReferenceEquals(b, null))
        {
            return object.ReferenceEquals(a, null);
        }

        return a.IsContentEqual(b);
    }

    /// <summary>
    /// Implements the operand !=.
    /// </summary>
    /// <param name="a">The a.</param>
    /// <param name="b">The b.</param>
    /// <returns>The result of operation.</returns>
    public static bool operator !=(FieldCollection a, FieldCollection b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="other">The other object.</param>
    /// <returns>
    /// True if the fields are equal; otherwise false.
    /// </returns>
    public override bool Equals(object other)
    {
        // A null or a non-FieldCollection argument fails the type test and yields false.
        if (other is FieldCollection)
        {
            return this.IsContentEqual((FieldCollection)other);
        }

        return false;
    }

    /// <summary>
    /// Equalses the specified other.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns>Equalit result.</returns>
    public bool IsContentEqual(FieldCollection other)
    {
        bool result = ListEquality.AreListsEqual<TaggedField>(this.fields, other.fields);
        return result;
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    ///  Default hash code.
    /// </returns>
    public override int GetHashCode()
    {
        // The hash depends on field order. Hashes h1 and h2 give (17 * 23 + h1) * 23 + h2 = 8993 +
        // 23 * h1 + h2. In the default unchecked context an overflow wraps.
        int hashCode = 17;

        lock (this.syncRoot)
        {
            if (this.fields != null)
            {
                for (var i = 0; i < this.fields.Count; i++)
                {
                    hashCode = (hashCode * 23) + this.fields[i].GetHashCode();
                }
            }
        }

        return hashCode;
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>Clone object.</returns>
    public FieldCollection DeepCopy()
    {
        // The new collection gets its own list of Duplicate() results, built while the source is
        // locked.
        var clonedFields = new System.Collections.Generic.List<TaggedField>();

        lock (this.syncRoot)
        {
            for (var i = 0; i < this.fields.Count; i++)
            {
                clonedFields.Add(this.fields[i].Duplicate());
            }
        }

        return new FieldCollection(clonedFields);
    }

    /// <summary>
    /// Clone. Explicit interface implementation of <see cref="System.ICloneable.Clone"/> method.
    /// </summary>
    object System.ICloneable.Clone()
    {
        return this.DeepCopy();
    }

    /// <summary>
    /// Packs fields in byte stream
    /// </summary>
    /// <returns>fields data</returns>
    public byte[] ToBytes()
    {
        lock (this.syncRoot)
        {
            if (this.fields == null)
            {
                // The constructors never leave the list null. A null list is reported here instead
                // of writing an empty header.
                throw new Exception(StringDecoder.DecodeString(312877208));
            }

            // Layout: a 2-byte field count, then Tag, Offset and FieldSize for each field. Each
            // value uses the byte width of its type and the platform's byte order. The count is
            // clamped to 65535, but every field is still written, so above that the header no
            // longer equals the number of entries.
            var fieldsData = new System.Collections.Generic.List<byte>(BitConverter.GetBytes((System.UInt16)Math.Min(UInt16.MaxValue, this.fields.Count)));

            for (int i = 0; i < this.fields.Count; i++)
            {
                fieldsData.AddRange(BitConverter.GetBytes(this.fields[i].Tag));
                fieldsData.AddRange(BitConverter.GetBytes(this.fields[i].Offset));
                fieldsData.AddRange(BitConverter.GetBytes(this.fields[i].FieldSize));
            }

            return fieldsData.ToArray();
        }
    }
}
