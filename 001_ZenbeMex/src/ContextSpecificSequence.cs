/*
 * Holds an optional label, an optional kind and a required value that is either a GeneralName or a
 * WrappedPair. It encodes them as a list where label and kind are tagged 1 and 2 only when present
 * and the value is explicitly tagged 3. Factory methods return null for null, return an existing
 * instance unchanged, or build one from a parsed list.
 */
using System;

internal sealed partial class ContextSpecificSequence : DocumentHandleBase
{
    private readonly DateNode label;
    private readonly FontSource2 kind;
    private readonly DocumentHandleBase value;

    public ContextSpecificSequence(string label, FontSource2 kind, WrappedPair value)
    {
        // The label is kept as a DateNode built with true, and GetLabel returns its string form or
        // null.
        this.label = label == null ? null : new DateNode(label, true);
        this.kind = kind;
        this.value = value ?? throw new ArgumentNullException(StringTable.GetString(1245983068));
    }

    public ContextSpecificSequence(string label, FontSource2 kind, GeneralName value)
    {
        this.label = label == null ? null : new DateNode(label, true);
        this.kind = kind;
        // Both constructors throw ArgumentNullException for a null value, so the value slot is
        // never empty.
        this.value = value ?? throw new ArgumentNullException(StringTable.GetString(1245983049));
    }

    public static ContextSpecificSequence FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        ContextSpecificSequence sequence = obj as ContextSpecificSequence;
        if (sequence != null)
        {
            return sequence;
        }

        return new ContextSpecificSequence(ValueList2.GetInstance(obj));
    }

    public static ContextSpecificSequence FromHandle(ValueSource2 source, bool isExplicit)
    {
        return new ContextSpecificSequence(ValueList2.GetInstance(source, isExplicit));
    }

    public static ContextSpecificSequence FromAlternate(ValueSource2 source, bool isExplicit)
    {
        return new ContextSpecificSequence(ValueList2.GetAlternateInstance(source, isExplicit));
    }

    public string GetLabel()
    {
        return label?.GetString();
    }

    public FontSource2 GetKind()
    {
        return kind;
    }

    /// <summary>
    /// Returns null when the value is a WrappedPair; GetExpressionValue is the reverse case.
    /// </summary>
    public GeneralName GetReferenceValue()
    {
        return value as GeneralName;
    }

    public WrappedPair GetExpressionValue()
    {
        return value as WrappedPair;
    }

    public override Asn1Object GetDataHandle()
    {
        ItemList items = new ItemList(3);
        items.AddOptionalTagged(true, 1, label);
        items.AddOptionalTagged(true, 2, kind);
        items.Add(new ExplicitTag(true, 3, value));
        return new ItemList2(items);
    }

    /// <summary>
    /// GeneralName is tried before WrappedPair, and anything matching neither raises
    /// ArgumentException naming the object's type.
    /// </summary>
    private static DocumentHandleBase ToChoice(DocumentHandleBase obj)
    {
        GeneralName name = GeneralName.GetInstance(obj);
        if (name != null)
        {
            return name;
        }

        WrappedPair pair = WrappedPair.FromWrapper(obj);
        if (pair != null)
        {
            return pair;
        }

        throw new ArgumentException(StringTable.GetString(1246001733) + StringUtil.GetTypeName(obj),
            StringTable.GetString(1245983046));
    }

    /// <summary>
    /// isExplicit is not used; the source's object goes to the other overload.
    /// </summary>
    private static DocumentHandleBase ToChoice(ValueSource2 source, bool isExplicit)
    {
        return ToChoice(source.GetObject());
    }
}
