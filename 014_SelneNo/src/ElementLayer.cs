/*
 * A CMX layer that holds a caller-supplied list of document elements and serializes only that list
 * through Json.NET's opt-in mode. Layers compare equal when their base state matches and
 * object.Equals holds for their element lists.
 */
using SelneNo.FileFormats.Cmx.ObjectModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ElementLayer : CmxLayer, IElementContainer
{
    [JsonProperty]
    private IList<ICmxDocElement> elements;

    public ElementLayer(IList<ICmxDocElement> elements)
    {
        // The list reference is kept as given, so later changes the caller makes show through
        // Elements.
        this.elements = elements;
    }
    /// <summary>
    /// Gets document child elements.
    /// </summary>
    public override IList<ICmxDocElement> Elements
    {
        get { return this.elements; }
    }
    public void RecordMember(string propertyName, long id, Type declaringType)
    {
    }
    protected bool IsSameLayer(ElementLayer other)
    {
        return base.Equals(other) && object.Equals(this.elements, other.elements);
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // Requiring the exact runtime type means a plain CmxLayer with matching base state never
        // equals an ElementLayer.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.IsSameLayer((ElementLayer)obj);
    }
    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by 397 before the xor keeps the base hash from simply cancelling against
            // the element hash.
            int hashCode = base.GetHashCode() * 397;
            hashCode = hashCode ^ ArrayHelper.GetArrayHashCode(this.elements);
            return hashCode;
        }
    }
}
