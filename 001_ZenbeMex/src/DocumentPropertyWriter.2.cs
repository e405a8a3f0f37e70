/// <summary>
/// Builds the style attributes for one field into a FieldCollection. It first sets five fixed
/// attributes, then at most one attribute chosen by the field's agtx name. It adds one more
/// attribute when the field's agtp lookup returns a value, then passes the field and collection to
/// AttributeWriter.bjxg and two PropertyHelpers calls. Last, it sets four attributes when the
/// object from the parameterless agtp matches a name and an attribute value.
/// </summary>
internal sealed class DocumentPropertyWriter : AttributeWriter
{
    public DocumentPropertyWriter()
    {
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    protected override bool ShouldSkipFormatting()
    {
        return false;
    }

    /// <summary>
    /// Adds the style properties of 'field' to 'resultGenOptions'.
    /// </summary>
    protected override void AppendStyleProperties(DocumentContext5 field, FieldCollection resultGenOptions)
    {
        resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezmw));

        resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247617221), ColorKind2.ezlu));
        resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247617055), ColorKind2.ezlu));
        resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247618927), ColorKind2.ezlu));
        resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247618751), ColorKind2.ezlu));

        var name = field.agtx();
        // The three branches set the same key with different ColorKind2 values, so at most one
        // applies; a name matching none of them adds nothing for that key.
        if (name == StringTable.cgza(1247739293))
            resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247615198), ColorKind2.ezof));
        else if (name == StringTable.cgza(1247739332))
            resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247615198), ColorKind2.ezoe));
        else if (name == StringTable.cgza(1247739297))
            resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247615198), ColorKind2.ezog));

        // The field is cast to AttributeSource to reach agtp; only a non-null result adds the
        // attribute.
        if (((AttributeSource)field).agtp(StringTable.cgza(1247103430)) != null)
            resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247601212), ColorKind2.ezpc));

        AttributeWriter.bjxg(field, resultGenOptions, true);
        PropertyHelpers.brpc(field, resultGenOptions);
        PropertyHelpers.brpb(field, resultGenOptions);

        var asfield = ((AttributeSource)field).agtp();
        // The null check keeps agtx from being called on a missing object, and the string.Empty
        // argument is passed to agtp as the fallback value. The final comparison is ordinal and
        // ignores case.
        if (asfield != null && asfield.agtx() == StringTable.cgza(1247037764)
            && string.Equals(asfield.agtp(StringTable.cgza(1247609604), string.Empty), StringTable.cgza(1247570636), System.StringComparison.OrdinalIgnoreCase))
        {
            resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247617244), ColorKind2.ezlz));
            resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247618945), ColorKind2.ezlz));
            resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247617259), ColorKind2.ezqm));
            resultGenOptions.Set(new ClassAttribute(StringTable.cgza(1247618971), ColorKind2.ezqm));
        }
    }
}
