/*
 * Wraps a ValueList2 of attribute items and builds it from an attribute array, an arbitrary
 * object, a value source with an explicit flag, or an annotation range. All factories except the
 * array constructor go through the private constructor. GetDataHandle returns the stored list as
 * the object's data. ToString prints a heading line, then one line per attribute from dfer.
 */
using ZenbeMex;

internal sealed partial class AttributeCollection : DocumentHandleBase
{
    private readonly ValueList2 values;

    private AttributeCollection(ValueList2 seq)
    {
        this.values = seq;
    }

    public AttributeCollection(Attribute2[] cl)
    {
        DocumentHandleBase[] items = cl;
        values = new ItemList2(items);
    }

    public static AttributeCollection FromObject(object obj)
    {
        // Null yields null, and an existing collection is returned as it is instead of being
        // wrapped again.
        if (obj == null)
            return null;

        if (obj is AttributeCollection collection)
            return collection;

        return new AttributeCollection(ValueList2.brye(obj));
    }

    public static AttributeCollection FromSourceWithFlag(ValueSource2 obj, bool isExplicit)
    {
        return new AttributeCollection(ValueList2.brye(obj, isExplicit));
    }

    public static AttributeCollection FromSourceWithOptions(ValueSource2 obj, bool declaredExplicit)
    {
        return new AttributeCollection(ValueList2.bryf(obj, declaredExplicit));
    }

    public static AttributeCollection FromRange(Annotation2 ao)
    {
        return FromObject(Annotation2.dtxd(ao, Annotation2.dtwf));
    }

    public override Asn1Object GetDataHandle()
    {
        return this.values;
    }

    public override string ToString()
    {
        var sb = new System.Text.StringBuilder(StringTable.cgza(1246091068));

        sb.AppendLine();
        foreach (Attribute2 cert in this.dfer())
        {
            sb.Append(StringTable.cgza(1247374018)).Append(cert).AppendLine();
        }
        return sb.ToString();
    }
}
