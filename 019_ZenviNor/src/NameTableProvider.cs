/// <summary>Supplies the fixed entries of a name table.</summary>
[StringValue]
internal sealed class NameTableProvider : DocumentNode
{
    /// <summary>
    /// Every string getter looks its value up in ResourceStrings2 by a fixed integer key each time
    /// it is called.
    /// </summary>
    public string GetName()
    {
        return ResourceStrings2.GetString(-923326934);
    }

    public string GetDescription()
    {
        return ResourceStrings2.GetString(-923784269);
    }

    public string GetTitle()
    {
        return ResourceStrings2.GetString(-923784263);
    }

    public string GetAuthor()
    {
        return ResourceStrings2.GetString(-923784310);
    }

    public string GetVersion()
    {
        return ResourceStrings2.GetString(-923332216);
    }

    public string GetCopyright()
    {
        return ResourceStrings2.GetString(-923784290);
    }

    public string GetManufacturer()
    {
        return ResourceStrings2.GetString(-923784348);
    }

    /// <summary>
    /// GetModel, GetCategory and GetSource use the same key, so they return the same string.
    /// </summary>
    public string GetModel()
    {
        return ResourceStrings2.GetString(-923320000);
    }

    public string GetProductName()
    {
        return ResourceStrings2.GetString(-923784342);
    }

    public string GetFileName()
    {
        return ResourceStrings2.GetString(-923784322);
    }

    public string GetLanguage()
    {
        return ResourceStrings2.GetString(-923784382);
    }

    public string GetCategory()
    {
        return ResourceStrings2.GetString(-923320000);
    }

    public string GetKeywords()
    {
        return ResourceStrings2.GetString(-923784375);
    }

    /// <summary>
    /// GetMimeType, GetSerialNumber and GetIdentifier reuse the key of GetName, so all four return
    /// the same string.
    /// </summary>
    public string GetMimeType()
    {
        return ResourceStrings2.GetString(-923326934);
    }

    public string GetSerialNumber()
    {
        return ResourceStrings2.GetString(-923326934);
    }

    public string GetFilePath()
    {
        return ResourceStrings2.GetString(-923784355);
    }

    /// <summary>
    /// GetEncoding and GetTarget reuse the key of GetVersion, and GetComment reuses the key of
    /// GetKeywords.
    /// </summary>
    public string GetEncoding()
    {
        return ResourceStrings2.GetString(-923332216);
    }

    public string GetComment()
    {
        return ResourceStrings2.GetString(-923784375);
    }

    public string GetSource()
    {
        return ResourceStrings2.GetString(-923320000);
    }

    public string GetTarget()
    {
        return ResourceStrings2.GetString(-923332216);
    }

    public string GetIdentifier()
    {
        return ResourceStrings2.GetString(-923326934);
    }

    public string GetRegion()
    {
        return ResourceStrings2.GetString(-923391698);
    }

    public string GetKey()
    {
        return ResourceStrings2.GetString(-923784415);
    }

    /// <summary>
    /// Both lookups ignore any table and return the enum's underlying integer in decimal; a member
    /// with value 3 gives "3".
    /// </summary>
    public string LookupLabel(ParagraphProperty property)
    {
        return ((int)property).ToString();
    }

    public string LookupValue(TextProperty property)
    {
        return ((int)property).ToString();
    }

    /// <summary>
    /// Each of the three byte getters reads a whole embedded resource whose name is a
    /// ResourceStrings2 entry, with a different entry for each getter.
    /// </summary>
    public byte[] GetHeaderBytes()
    {
        return EmbeddedResources.ReadAllBytes(ResourceStrings2.GetString(-923784393));
    }

    public byte[] GetPayloadBytes()
    {
        return EmbeddedResources.ReadAllBytes(ResourceStrings2.GetString(-923784431));
    }

    public byte[] GetFooterBytes()
    {
        return EmbeddedResources.ReadAllBytes(ResourceStrings2.GetString(-923783993));
    }
}
