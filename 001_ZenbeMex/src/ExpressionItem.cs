/*
 * Pairs an algorithm binding with a data value and converts between that pair and a two-element
 * list. The factories accept an existing instance, a general object or an encoded source, and all
 * new instances go through the private list constructor, which requires exactly two elements.
 * GetDataHandle rebuilds the two-element list in the same order. Both fields are read-only after
 * construction, and each pair of getters returns the same field.
 */
using System;
using System.Text;

internal sealed class ExpressionItem : DocumentHandleBase
{
    private readonly Binding algorithm;
    private readonly CategoryFilter data;

    public ExpressionItem(Binding algorithm, CategoryFilter data)
        : base()
    {
        this.algorithm = algorithm;
        this.data = data;
    }

    public ExpressionItem(Binding algorithm, DocumentHandleBase data)
        : base()
    {
        this.algorithm = algorithm;
        // Other handles and raw bytes are wrapped in a CategoryFilter, so the data field always
        // has a single type.
        this.data = new CategoryFilter(data);
    }

    public ExpressionItem(Binding algorithm, byte[] data)
        : base()
    {
        this.algorithm = algorithm;
        this.data = new CategoryFilter(data);
    }

    private ExpressionItem(ValueList2 list)
        : base()
    {
        // A list of any other length, for example 3, throws an ArgumentException with the count
        // appended to its message.
        int count = list.Count;
        if (count != 2)
            throw new ArgumentException(StringTable.GetString(1246002690) + count.ToString(), StringTable.GetString(1246088429));

        // The first element is read as the algorithm and the second as the data, the same order
        // GetDataHandle writes.
        this.algorithm = Binding.FromObject(list[0]);
        this.data = CategoryFilter.GetInstance(list[1]);
    }

    public static ExpressionItem FromObject(object value)
    {
        // Null gives null here, whereas FromStructure throws on null.
        if (value == null)
            return null;

        ExpressionItem item = value as ExpressionItem;
        // An existing instance is returned as is, not rebuilt.
        if (item != null)
            return item;

        return new ExpressionItem(ValueList2.GetInstance(value));
    }

    public static ExpressionItem FromEncodedValue(ValueSource2 source, bool explicitTag)
    {
        return new ExpressionItem(ValueList2.GetInstance(source, explicitTag));
    }

    public static ExpressionItem FromStructure(DocumentHandleBase value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable.GetString(1246088410));

        ExpressionItem item = value as ExpressionItem;
        if (item != null)
            return item;

        ValueList2 list = ValueList2.GetInstance(value);
        // Returns null when the value cannot be read as a list.
        if (list != null)
            return new ExpressionItem(list);

        return null;
    }

    public static ExpressionItem FromOptionalEncoding(ValueSource2 source, bool explicitTag)
    {
        return new ExpressionItem(ValueList2.GetOptionalInstance(source, explicitTag));
    }

    public Binding GetAlgorithm()
    {
        return algorithm;
    }

    public Binding GetAlgorithmIdentifier()
    {
        return algorithm;
    }

    public Asn1Object ToBitString()
    {
        // The stored bytes are parsed again into a new object on each call.
        return Asn1Object.FromByteArray(data.GetBytes());
    }

    public CategoryFilter GetParameters()
    {
        return data;
    }

    public CategoryFilter GetParameterData()
    {
        return data;
    }

    public override Asn1Object GetDataHandle()
    {
        // Algorithm first, data second, matching what the private constructor expects, so the list
        // can be read back.
        return new ItemList2((DocumentHandleBase)algorithm, (DocumentHandleBase)data);
    }
}
