/*
 * Pairs a required `ObjectIdentifier` with an optional `ElementSet`. The pair is built either from
 * a one- or two-element set or directly from its parts. `GetIdentity` encodes the pair back into a
 * `DerSequence` with the primary element first.
 */
using System;
using Aspose.Cells.GridDesktop;

internal sealed class ParameterPair2 : SerializableBase
{
    private readonly ObjectIdentifier primary;
    private readonly ElementSet secondary;

    public ParameterPair2(ElementSet effect)
    {
        if(effect == null)
            throw new ArgumentNullException("efy");
        // One element gives only the primary part; a second element becomes the secondary part.
        // Zero or three or more elements throw.
        if (effect.Count() < 1 || effect.Count() > 2)
        {
            throw new ArgumentException("An invalid efy.  Expecting one or two nodes, found: " + effect.Count(), "efy");
        }

        this.primary = (ObjectIdentifier)effect[0].GetIdentity();
        if (effect.Count() > 1)
            this.secondary = (ElementSet)effect[1].GetIdentity();
    }

    public ParameterPair2(ObjectIdentifier size, ElementSet color)
    {
        if(size == null)
            throw new ArgumentNullException("size");
        this.primary = size;

        if (color != null)
            this.secondary = color;
    }

    public static ParameterPair2 FromObject(object value)
    {
        // A null input is returned as null and an existing pair is returned unchanged. An
        // `ElementSet` is parsed through the set constructor, and any other type throws.
        if (value == null || value is ParameterPair2)
            return (ParameterPair2)value;
        if (value is ElementSet)
            return new ParameterPair2((ElementSet)value);
        throw new ArgumentException("An invalid argument efy, found: " + StreamUtil.GetTypeName(value), "value");
    }

    public ObjectIdentifier GetPrimary()
    {
        return this.primary;
    }

    public ElementSet GetSecondary()
    {
        return this.secondary;
    }

    public override Asn1Object GetIdentity()
    {
        // The sequence starts with the primary identifier, and the secondary part is then added
        // through `xha`.
        ElementCollection effect = new ElementCollection(primary);
        effect.xha(this.secondary);
        return new DerSequence(effect);
    }
}
