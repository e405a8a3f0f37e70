/*
 * Holds one of two forms and encodes it for output: a single term, or an identifier term paired
 * with an argument list. FromExpression turns a generic handle into one of these forms, and
 * GetDataHandle writes either the single term's own handle or a two-item list of identifier and
 * arguments.
 */
using System;

/// <summary>
/// A field code expression. A field code expression is comprised of a field identifier and one or more input arguments.
/// </summary>
internal sealed class ArgumentWrapper : DocumentHandleBase, IEncodableValue
{
    /// <summary>
    /// Set only by the single-term constructors; when it is non-null, GetDataHandle encodes it
    /// alone and ignores the other two fields.
    /// </summary>
    private readonly FontSource2 primary;
    private readonly FontSource2 secondary;
    private readonly ValueList2 arguments;

    public ArgumentWrapper(FontSource2 value)
    {
        primary = value ?? throw new System.ArgumentNullException(StringTable.GetString(1246088553));
    }

    private ArgumentWrapper(ValueList2 list)
    {
        // The list form must hold exactly two elements, identifier first and arguments second; for
        // any other count, for example 3, the message ends with that count.
        if (list.Count != 2)
        {
            throw new System.ArgumentException(StringTable.GetString(1246002690) + list.Count.ToString());
        }
        secondary = FontSource2.Resolve(list[0]);
        arguments = ValueList2.FromValue(list[1]);
    }

    public ArgumentWrapper(string value) : this(new FontSource2(value))
    {
    }

    public ArgumentWrapper(FontSource2 identifierTerm, ValueList2 argumentList)
    {
        secondary = identifierTerm ?? throw new System.ArgumentNullException(StringTable.GetString(1246088550));
        arguments = argumentList ?? throw new System.ArgumentNullException(StringTable.GetString(1246088531));
    }

    public static ArgumentWrapper FromExpression(DocumentHandleBase value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable.GetString(1246088520));

        ArgumentWrapper argumentTerm = value as ArgumentWrapper;
        if (argumentTerm != null)
            return argumentTerm;

        // The list test runs before the single-term test, so a value that converts to a list is
        // read as the two-part form.
        ValueList2 list = ValueList2.FromValue(value);
        if (list != null)
            return new ArgumentWrapper(list);

        FontSource2 term = FontSource2.Resolve(value);
        if (term != null)
            return new ArgumentWrapper(term);

        // Returns null instead of throwing when the value fits neither form.
        return null;
    }

    public FontSource2 GetPrimary()
    {
        return primary;
    }

    public FontSource2 GetSecondary()
    {
        return secondary;
    }

    public override Asn1Object GetDataHandle()
    {
        if (primary != null)
            return primary.GetDataHandle();

        return new ItemList2(secondary, arguments);
    }
}
