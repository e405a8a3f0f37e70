/*
 * Group node that holds an ordered list of CMX document elements and serializes that list as an
 * opted-in JSON property.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;
using Newtonsoft.Json;

/// <summary>
/// Sequence of elements
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class CmxElementGroup : CmxGroup, IElementContainer
{
    [JsonProperty]
    private IList<ICmxDocElement> elements;

    public CmxElementGroup(IList<ICmxDocElement> elements)
    {
        this.elements = elements;
    }

    public override IList<ICmxDocElement> Elements => elements;

    public void NotifyChange(string name, long value, Type type)
    {
    }

    protected bool ContentEquals(CmxElementGroup other)
    {
        return base.Equals(other) && ArrayUtils2.ArrayEquals(elements, other.elements);
    }

    public override bool Equals(object o)
    {
        // Equal only to an object of exactly the same runtime type whose base state and element
        // sequence both match; GetHashCode mixes the same two parts, so equal groups hash alike.
        return o != null && (ReferenceEquals(this, o) || o.GetType() == GetType() && ContentEquals((CmxElementGroup) o));
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (base.GetHashCode()*397) ^ ArrayHelper.GetArrayHashCode(elements);
        }
    }
}
