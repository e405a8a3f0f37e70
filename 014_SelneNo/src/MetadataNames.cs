/// <summary>
/// Supplies the metadata names and resources of a document.
/// </summary>
[Tag]
internal sealed class MetadataNames : IDocumentMetadata
{
	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetTitle()
	{
		// Each string getter returns a fixed value decoded from a numeric id through
		// StringDecoder; none depends on instance state.
		return StringDecoder.DecodeString(312889361);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetAuthor()
	{
		return StringDecoder.DecodeString(312889401);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetSubject()
	{
		return StringDecoder.DecodeString(312890327);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetKeywords()
	{
		return StringDecoder.DecodeString(312890361);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetDescription()
	{
		return StringDecoder.DecodeString(312890280);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetCreator()
	{
		return StringDecoder.DecodeString(312890299);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetProducer()
	{
		return StringDecoder.DecodeString(312890183);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetCreationDate()
	{
		return StringDecoder.DecodeString(312890222);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetModificationDate()
	{
		return StringDecoder.DecodeString(312890239);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetCategory()
	{
		// Same id as GetComments, so both return equal strings.
		return StringDecoder.DecodeString(312890113);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetFormat()
	{
		return StringDecoder.DecodeString(312890130);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetMimeType()
	{
		return StringDecoder.DecodeString(312890160);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetComments()
	{
		// Same id as GetCategory.
		return StringDecoder.DecodeString(312890113);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetColorSpace()
	{
		// Same id as GetCompression; both return equal strings.
		return StringDecoder.DecodeString(312890094);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetCompression()
	{
		return StringDecoder.DecodeString(312890094);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetVersion()
	{
		// GetVersion, GetLayerName and GetPath share one id and return the same string.
		return StringDecoder.DecodeString(312890081);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetLayerName()
	{
		return StringDecoder.DecodeString(312890081);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetPath()
	{
		return StringDecoder.DecodeString(312890081);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetFileName()
	{
		return StringDecoder.DecodeString(312889986);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetDirectory()
	{
		return StringDecoder.DecodeString(312890004);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetExtension()
	{
		return StringDecoder.DecodeString(312890024);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetLocale()
	{
		return StringDecoder.DecodeString(312890045);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetCaption()
	{
		return StringDecoder.DecodeString(312889963);
	}

	public string GetNameFor(ParagraphProperty y)
	{
		// The name is just the argument's own ToString text, with no lookup.
		return y.ToString();
	}

	public string GetLabelFor(TextProperty c)
	{
		// The label is the argument's ToString text, as in GetNameFor.
		return c.ToString();
	}

	public byte[] GetHeaderBytes()
	{
		// The resource name is itself a decoded string; the bytes come from
		// ResourceLoader2.ReadBytes, and this class keeps no stored copy between calls.
		return ResourceLoader2.ReadBytes(StringDecoder.DecodeString(312889877));
	}

	public byte[] GetPayloadBytes()
	{
		// Loaded the same way as GetHeaderBytes under another decoded resource name.
		return ResourceLoader2.ReadBytes(StringDecoder.DecodeString(312889909));
	}

	public byte[] GetChecksumBytes()
	{
		// Loaded the same way under a third decoded resource name.
		return ResourceLoader2.ReadBytes(StringDecoder.DecodeString(312890833));
	}
}
