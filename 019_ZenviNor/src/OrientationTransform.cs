/*
 * Resolves a keyword-list style property into an angle. The static registry maps twelve keywords
 * to StyleCatalog.Primitives2 constants, and CreateExpression gathers one parsed value per
 * accessor into a NodeList. CreateDefault gives a list holding fjsz alone. ResolveExpression turns
 * a resolved list into a LengthValue angle with unit 11, or returns the list or one of its items
 * unchanged. Every catalogue match compares object identity, so only the shared catalogue
 * instances are recognised.
 */
using System.Collections.Generic;

internal sealed class OrientationTransform : NamedValueReader
{
    private static Registry2<CodedValue> registry;

    /// <summary>
    /// Filled once per type, before first use, and shared by every instance through GetRegistry.
    /// </summary>
    static OrientationTransform()
    {
        registry = new Registry2<CodedValue>();
        registry.droj(ResourceStrings2.GetString(-923524537), StyleCatalog.Primitives2.fjsv);
        registry.droj(ResourceStrings2.GetString(-923524521), StyleCatalog.Primitives2.fjsw);
        registry.droj(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.fjsx);
        registry.droj(ResourceStrings2.GetString(-923524520), StyleCatalog.Primitives2.fjsy);
        registry.droj(ResourceStrings2.GetString(-923304159), StyleCatalog.Primitives2.fjsz);
        registry.droj(ResourceStrings2.GetString(-923524554), StyleCatalog.Primitives2.fjta);
        registry.droj(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.fjtb);
        registry.droj(ResourceStrings2.GetString(-923524605), StyleCatalog.Primitives2.fjtc);
        registry.droj(ResourceStrings2.GetString(-923524589), StyleCatalog.Primitives2.fjtd);
        registry.droj(ResourceStrings2.GetString(-923519786), StyleCatalog.Primitives2.fjte);
        registry.droj(ResourceStrings2.GetString(-923524126), StyleCatalog.Primitives2.fjtf);
        registry.droj(ResourceStrings2.GetString(-923524110), StyleCatalog.Primitives2.fjtg);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514805);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.Azimuth;
    }

    public override bool IsConstant()
    {
        return true;
    }

    /// <summary>
    /// Each call builds a new list, so callers don't share one mutable default.
    /// </summary>
    public override CodedValue CreateDefault()
    {
        NodeList list = new NodeList();
        list.Add(StyleCatalog.Primitives2.fjsz);
        return list;
    }

    public override Registry2<CodedValue> GetRegistry()
    {
        return registry;
    }

    /// <summary>
    /// A do-while loop, so the first accessor must be non-null. Each accessor in the chain adds one
    /// item, until the next-link call returns null.
    /// </summary>
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        NodeList list = new NodeList();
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
        // A locked slot keeps its value as given, with no conversion.
        if (flags.IsLocked(index))
        {
            return value;
        }

        bool behind = false;
        CodedValue position = null;
        // The value must be a NodeList, or the cast throws. Items are scanned in order and fjte
        // only sets the behind flag.
        using (IEnumerator<CodedValue> enumerator = ((NodeList)value).GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                CodedValue item = enumerator.Current;
                if ((object)StyleCatalog.Primitives2.fjte != (object)item)
                {
                    // Any item whose GetCode2 is not 23 ends the scan at once, and that item
                    // becomes the result.
                    if (((KeyedPropertyBase)item).GetCode2() != 23)
                    {
                        return item;
                    }

                    // fjtf and fjtg also carry code 23 but are returned as they are, not turned
                    // into angles.
                    if ((object)StyleCatalog.Primitives2.fjtf == (object)item || (object)StyleCatalog.Primitives2.fjtg == (object)item)
                    {
                        return item;
                    }

                    // When several positional items appear, the last one wins.
                    position = item;
                }
                else
                {
                    behind = true;
                }
            }
        }

        // Each front angle a maps to (540 - a) mod 360 when behind is set. For example, fjsw gives
        // 300 in front and 240 behind. fjsv (270) and fjtd (90) ignore the flag. A list without a
        // matched position falls through and returns the original value.
        if (position != null)
        {
            if ((object)StyleCatalog.Primitives2.fjsv == (object)position)
            {
                return new LengthValue(270f, 11);
            }

            if ((object)StyleCatalog.Primitives2.fjsw == (object)position)
            {
                if (behind)
                {
                    return new LengthValue(240f, 11);
                }

                return new LengthValue(300f, 11);
            }

            if ((object)StyleCatalog.Primitives2.fjsx == (object)position)
            {
                if (behind)
                {
                    return new LengthValue(220f, 11);
                }

                return new LengthValue(320f, 11);
            }

            if ((object)StyleCatalog.Primitives2.fjsy == (object)position)
            {
                if (behind)
                {
                    return new LengthValue(200f, 11);
                }

                return new LengthValue(340f, 11);
            }

            if ((object)StyleCatalog.Primitives2.fjsz == (object)position)
            {
                if (behind)
                {
                    return new LengthValue(180f, 11);
                }

                return new LengthValue(0f, 11);
            }

            if ((object)StyleCatalog.Primitives2.fjta == (object)position)
            {
                if (behind)
                {
                    return new LengthValue(160f, 11);
                }

                return new LengthValue(20f, 11);
            }

            if ((object)StyleCatalog.Primitives2.fjtb == (object)position)
            {
                if (behind)
                {
                    return new LengthValue(140f, 11);
                }

                return new LengthValue(40f, 11);
            }

            if ((object)StyleCatalog.Primitives2.fjtc == (object)position)
            {
                if (behind)
                {
                    return new LengthValue(120f, 11);
                }

                return new LengthValue(60f, 11);
            }

            if ((object)StyleCatalog.Primitives2.fjtd == (object)position)
            {
                return new LengthValue(90f, 11);
            }
        }

        return value;
    }
}
