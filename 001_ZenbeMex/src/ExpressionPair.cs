/*
 * Wraps a two-element value as a typed pair: the first element becomes an ItemKey2 and the second
 * becomes AlgorithmParameters. Every factory routes through one private constructor, so list-based
 * inputs are checked for length. GetDataHandle turns the pair back into a two-item list.
 */
using System;

internal class ExpressionPair : DocumentHandleBase
{
    private readonly ItemKey2 first;
    private readonly AlgorithmParameters second;
    /// <summary>
    /// Requires exactly two elements: a list of three throws, with the count 3 appended to the
    /// message. Element 0 is converted to the key and element 1 to the parameters.
    /// </summary>
    private ExpressionPair(ValueList2 seq)
    {
        int count = seq.Count;
        if (count != 2) throw new ArgumentException(
            StringTable.GetString(1246002690) + count,
            StringTable.GetString(1246089504));
        this.first = ItemKey2.FromObject(seq[0]);
        this.second = AlgorithmParameters.From(seq[1]);
    }
    public ExpressionPair(ItemKey2 first, AlgorithmParameters second)
    {
        if (first == null) throw new ArgumentNullException(
            StringTable.GetString(1246089501));
        if (second == null) throw new ArgumentNullException(
            StringTable.GetString(1246089482));
        this.first = first;
        this.second = second;
    }
    public static ExpressionPair From(object obj)
    {
        // Null input yields null rather than an exception, and an existing pair is returned as is
        // without being rebuilt.
        if (obj == null) return null;
        ExpressionPair castResult = obj as ExpressionPair;
        if (castResult != null) return castResult;
        return new ExpressionPair(ValueList2.From(obj));
    }
    /// <summary>
    /// Both tree factories pass the inst flag through to the list conversion and then apply the
    /// same two-element check.
    /// </summary>
    public static ExpressionPair FromTree(ValueSource2 obj, bool inst)
    {
        return new ExpressionPair(ValueList2.From(obj, inst));
    }
    public static ExpressionPair FromTreeRaw(ValueSource2 obj, bool inst)
    {
        return new ExpressionPair(ValueList2.FromTreeRaw(obj, inst));
    }
    public ItemKey2 GetFirst()
    {
        return first;
    }
    /// <summary>
    /// Delegates to the parameters' items; the key is not part of the returned children.
    /// </summary>
    public DocumentHandleBase[] GetChildren()
    {
        return second.GetItems();
    }
    public AlgorithmParameters GetSecond()
    {
        return second;
    }
    /// <summary>
    /// Rebuilds a fresh two-item list from the stored fields in the same key-then-parameters order
    /// that the private constructor reads.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(first, second);
    }
}
