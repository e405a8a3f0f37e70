/*
 * Resolves a background-position value of one or two items into a fixed horizontal-then-vertical
 * order. CreateExpression walks the accessor chain into a NodeList. ResolveExpression pads a
 * single item, decides whether to swap the pair, and maps each item through ResolveHorizontal or
 * ResolveVertical. A lookup value that belongs only to the other axis raises an argument error.
 */
using System.Collections.Generic;

internal sealed class PairTypeResolver : SymbolReferenceReader
{
    /// <summary>
    /// Shared by every instance, and CreateLookup hands out this same table. It maps five resource
    /// strings to the primitives the two axis resolvers recognise.
    /// </summary>
    private static Registry2<CodedValue> lookup;

    static PairTypeResolver()
    {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.fjsx);
        lookup.droj(ResourceStrings2.GetString(-923304159), StyleCatalog.Primitives2.fjsz);
        lookup.droj(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.fjtb);
        lookup.droj(ResourceStrings2.GetString(-923524699), StyleCatalog.Primitives2.fjtm);
        lookup.droj(ResourceStrings2.GetString(-923347557), StyleCatalog.Primitives2.fjtn);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514382);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.BackgroundPosition;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        // The default is two copies of fjsj, which is what ResolveHorizontal gives for fjsx and
        // ResolveVertical gives for fjtm.
        NodeList list = new NodeList();
        list.Add(StyleCatalog.Primitives2.fjsj);
        list.Add(StyleCatalog.Primitives2.fjsj);
        return list;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        NodeList list = new NodeList();
        // In this do-while, the first accessor is consumed before any null check, so the list
        // always has at least one item, one for each link in the chain.
        do
        {
            list.Add(base.CreateExpression(accessor, resolver));
            accessor = accessor.__n645b89b8844a44c3ceaa77aa();
        }
        while (accessor != null);
        return list;
    }

    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string name, ObjectFlagTable flags, CodedValue value, int index)
    {
        List<CodedValue> items = new List<CodedValue>((NodeList)value);
        // A lone item gets fjsz as its partner, so [fjtm] becomes [fjtm, fjsz]; any items past the
        // second pass through unchanged.
        if (items.Count == 1)
        {
            items.Add(StyleCatalog.Primitives2.fjsz);
        }

        // When either item fails IsIntegerKind, no swap is considered and each item is resolved on
        // its own axis.
        if (!this.IsIntegerKind(items[0]) || !this.IsIntegerKind(items[1]))
        {
            items[0] = this.ResolveHorizontal(items[0]);
            items[1] = this.ResolveVertical(items[1]);
        }
        else if (ReferenceEquals(items[0], StyleCatalog.Primitives2.fjsx)
            || ReferenceEquals(items[0], StyleCatalog.Primitives2.fjtb)
            || ReferenceEquals(items[1], StyleCatalog.Primitives2.fjtm)
            || ReferenceEquals(items[1], StyleCatalog.Primitives2.fjtn))
        {
            items[0] = this.ResolveHorizontal(items[0]);
            items[1] = this.ResolveVertical(items[1]);
        }
        else if (ReferenceEquals(items[0], StyleCatalog.Primitives2.fjtm)
            || ReferenceEquals(items[0], StyleCatalog.Primitives2.fjtn)
            || ReferenceEquals(items[1], StyleCatalog.Primitives2.fjsx)
            || ReferenceEquals(items[1], StyleCatalog.Primitives2.fjtb))
        {
            // Both items pass IsIntegerKind, and the first fits only the vertical axis or the
            // second only the horizontal, so the pair is swapped. For example, [fjtm, fjsx] gives
            // [ResolveHorizontal(fjsx), ResolveVertical(fjtm)] = [fjsj, fjsj], and [fjtm, fjsz]
            // gives [fjsk, fjsj].
            CodedValue horizontal = this.ResolveHorizontal(items[1]);
            CodedValue vertical = this.ResolveVertical(items[0]);
            items[0] = horizontal;
            items[1] = vertical;
        }
        else
        {
            items[0] = this.ResolveHorizontal(items[0]);
            items[1] = this.ResolveVertical(items[1]);
        }

        return new NodeList((IList<CodedValue>)items);
    }

    /// <summary>
    /// Values failing IsIntegerKind pass through unchanged. fjsx, fjsz and fjtb map to fjsj, fjsk
    /// and fjsl, and any other value, such as fjtm, throws with its built name.
    /// </summary>
    private CodedValue ResolveHorizontal(CodedValue value)
    {
        if (!this.IsIntegerKind(value))
        {
            return value;
        }

        if (ReferenceEquals(value, StyleCatalog.Primitives2.fjsx))
        {
            return StyleCatalog.Primitives2.fjsj;
        }

        if (ReferenceEquals(value, StyleCatalog.Primitives2.fjsz))
        {
            return StyleCatalog.Primitives2.fjsk;
        }

        if (ReferenceEquals(value, StyleCatalog.Primitives2.fjtb))
        {
            return StyleCatalog.Primitives2.fjsl;
        }

        throw CharTables.CreateArgumentError(value.BuildName());
    }

    /// <summary>
    /// Vertical counterpart: fjtm, fjsz and fjtn map to fjsj, fjsk and fjsl, so fjsz is the only
    /// value that both axes accept.
    /// </summary>
    private CodedValue ResolveVertical(CodedValue value)
    {
        if (!this.IsIntegerKind(value))
        {
            return value;
        }

        if (ReferenceEquals(value, StyleCatalog.Primitives2.fjtm))
        {
            return StyleCatalog.Primitives2.fjsj;
        }

        if (ReferenceEquals(value, StyleCatalog.Primitives2.fjsz))
        {
            return StyleCatalog.Primitives2.fjsk;
        }

        if (ReferenceEquals(value, StyleCatalog.Primitives2.fjtn))
        {
            return StyleCatalog.Primitives2.fjsl;
        }

        throw CharTables.CreateArgumentError(value.BuildName());
    }
}
