/// <summary>
/// Answers every name query with a fixed string that StringTable.DecodeString returns for a numeric
/// id, so a given getter yields the same text on each call and the instance holds no state. The
/// platform and language lookups consult no table and return only the enum value's ToString text.
/// The three byte getters decode a resource name the same way and return whatever
/// EmbeddedResourceReader.ReadAllBytes reads for it, reading again on every call.
/// </summary>
internal sealed class DocumentPropertyNames : IFontNameTable
{
	public DocumentPropertyNames()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetUniqueId()
	{
	    return StringTable.DecodeString(2109653006);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetVersion()
	{
	    return StringTable.DecodeString(2109653030);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetFontIdentifier()
	{
	    return StringTable.DecodeString(2109653060);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetFontName()
	{
	    return StringTable.DecodeString(2109653094);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetFamilyName()
	{
	    return StringTable.DecodeString(2109654961);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetStyleName()
	{
	    return StringTable.DecodeString(2109654944);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetPostScriptName()
	{
	    return StringTable.DecodeString(2109654996);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetFullName()
	{
	    return StringTable.DecodeString(2109654991);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetCopyright()
	{
	    return StringTable.DecodeString(2109655036);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetTrademark()
	{
	    return StringTable.DecodeString(2109654801);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetLicense()
	{
	    // GetLicense and GetDesignerUrl pass the same id, so both return the same string.
	    return StringTable.DecodeString(2109491416);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetManufacturer()
	{
	    return StringTable.DecodeString(2109654835);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetLicenseUrl()
	{
	    return StringTable.DecodeString(2109654865);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetDesignerUrl()
	{
	    return StringTable.DecodeString(2109491416);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetReserved()
	{
	    // GetReserved and GetDesigner share this id and return the same string.
	    return StringTable.DecodeString(2109654903);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetDesigner()
	{
	    return StringTable.DecodeString(2109654903);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetDescription()
	{
	    // GetDescription, GetVendorUrl and GetPreferredFamily share this id, so all three return
	    // the same string.
	    return StringTable.DecodeString(2109654886);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetVendorUrl()
	{
	    return StringTable.DecodeString(2109654886);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetPreferredFamily()
	{
	    return StringTable.DecodeString(2109654886);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetPreferredStyle()
	{
	    return StringTable.DecodeString(2109654659);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetCompatibleFullName()
	{
	    return StringTable.DecodeString(2109654669);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetSampleText()
	{
	    return StringTable.DecodeString(2109654713);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetPostScriptCidName()
	{
	    return StringTable.DecodeString(2109654698);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetWwsFamily()
	{
	    return StringTable.DecodeString(2109654776);
	}

	public string GetNameByPlatform(ElementKind platform)
	{
	    // The result is the enum member's name, or the number as text for a value with no named
	    // member.
	    return platform.ToString();
	}

	public string GetNameByLanguage(ChannelKind language)
	{
	    // Works like GetNameByPlatform: the language value's ToString text is the whole answer.
	    return language.ToString();
	}

	public byte[] GetPayloadBytes()
	{
	    // Nothing is cached here, so each call reads the resource again and returns a new array.
	    return EmbeddedResourceReader.ReadAllBytes(StringTable.DecodeString(2109654578));
	}

	public byte[] GetHeaderBytes()
	{
	    return EmbeddedResourceReader.ReadAllBytes(StringTable.DecodeString(2109654610));
	}

	public byte[] GetFooterBytes()
	{
	    return EmbeddedResourceReader.ReadAllBytes(StringTable.DecodeString(2109654646));
	}
}
