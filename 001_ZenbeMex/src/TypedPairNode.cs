/*
 * Holds a required ReferenceRange and an optional ValueDescriptor, built either directly or by
 * parsing a two- or three-item value list. GetDataHandle writes them back as a FlatNodes sequence
 * led by IntegerValue.dbxd.
 */
using System;

#nullable disable

internal sealed class TypedPairNode : DocumentHandleBase
{
    private readonly ReferenceRange primary;
    private readonly ValueDescriptor secondary;

    private TypedPairNode(ValueList2 render)
    {
        int num = render.Count;

        // Only counts 2 and 3 pass; a 4-item list throws with the count appended to the message.
        if (num is < 2 or > 3)
        {
            throw new ArgumentException(StringTable.cgza(1246002690) + num, StringTable.cgza(1245982124));
        }

        // The first item must pass the dbxi check against 3, or construction fails.
        if (!IntegerValue.dbxi(render[0]).dbxi(3))
        {
            throw new ArgumentException(StringTable.cgza(1245982105));
        }

        primary = ReferenceRange.FromObject(render[1]);
        // A two-item list leaves secondary null.
        secondary = num <= 2 ? null : ValueDescriptor.bqcs(render[2]);
    }

    public TypedPairNode(ReferenceRange primaryValue, ValueDescriptor secondaryValue)
    {
        // Only primary is checked; a null secondary is allowed.
        primary = primaryValue ?? throw new ArgumentNullException(StringTable.cgza(1245982073));
        secondary = secondaryValue;
    }

    /// <summary>
    /// Null gives null and an existing node is returned unchanged; anything else is parsed.
    /// </summary>
    public static TypedPairNode FromObject(object source)
    {
        if (source == null)
        {
            return null;
        }

        if (source is TypedPairNode node)
        {
            return node;
        }

        return new TypedPairNode(ValueList2.brye(source));
    }

    public static TypedPairNode FromRecord(ValueSource2 source, bool isExplicit)
    {
        return new TypedPairNode(ValueList2.brye(source, isExplicit));
    }

    /// <summary>
    /// Same as FromRecord except the list comes from bryf instead of brye.
    /// </summary>
    public static TypedPairNode FromRecordLenient(ValueSource2 source, bool isExplicit)
    {
        return new TypedPairNode(ValueList2.bryf(source, isExplicit));
    }

    public ReferenceRange GetPrimary()
    {
        return primary;
    }

    public ValueDescriptor GetSecondary()
    {
        return secondary;
    }

    public override Asn1Object GetDataHandle()
    {
        // A null secondary is left out, giving a two-item sequence instead of three.
        if (secondary != null)
        {
            return new FlatNodes(IntegerValue.dbxd, primary, secondary);
        }

        return new FlatNodes(IntegerValue.dbxd, primary);
    }
}
