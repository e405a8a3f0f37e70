/*
 * Holds a list of CMX document elements as a group that is serialized in binary form, and exposes
 * it through Elements. Equality and hashing combine the base group's result with the list
 * contents. The private default constructor lets the serializer create an empty instance and then
 * fill the elements field.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;

[Configuration(FormatKind.Binary)]
internal sealed class CmxElementGroup : CmxGroup, IRecordWriter
{
    [Serialized]
    private IList<ICmxDocElement> elements;

    [DefaultConstructor]
    private protected CmxElementGroup()
    {
    }

    public CmxElementGroup(IList<ICmxDocElement> elements)
    {
        this.elements = elements;
    }

    public override IList<ICmxDocElement> Elements
    {
        get { return this.elements; }
    }

    public void WriteRecord(string name, long length, Type type)
    {
    }

    private bool ElementsEqual(CmxElementGroup other)
    {
        // Elements are compared with ArrayEquals, and the hash is built from each element.
        return Equals((CmxGroup)other) && ArrayHelper2.ArrayEquals<ICmxDocElement>(this.elements, other.elements);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Exact type comparison keeps a plain CmxGroup from ever comparing equal to this group.
        if (obj.GetType() != this.GetType()) return false;
        return ElementsEqual((CmxElementGroup)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // The base hash is multiplied by 397 and then XORed with the list hash, so both parts
            // affect the result.
            return (base.GetHashCode() * 397) ^ ArrayHelper.GetArrayHashCode(this.elements);
        }
    }
}
