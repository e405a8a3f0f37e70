/*
 * Holds two small value types used by the viewer. ResourceEntry is a resource record: a header of
 * kind Resource followed by a Guid and a name, read from and written to a stream in that same
 * order. ViewRequestKey bundles a source, option objects, format, mode and page range into an
 * immutable key whose equality and hash cover all seven parts, so it can index a dictionary of
 * rendered results.
 */
using System;
using System.IO;

internal sealed class ResourceEntry : ContentSerializer
{
	private Guid identifier;

	private string name;

	public ResourceEntry(int first, int second, int third, int fourth, Guid identifier, string name)
		: base(new FileHeader(first, second, third, fourth, RecordKind2.Resource))
	{
		SetIdentifier(identifier);
		SetName(name);
	}

	/// <summary>
	/// The header has already been read from the stream by the caller; this constructor reads the
	/// Guid, then the name, matching the order SaveToStream writes them.
	/// </summary>
	public ResourceEntry(FileHeader header, Stream resourceStream)
		: base(header)
	{
		SetIdentifier(BinarySerializer.ReadGuid(resourceStream));
		SetName(BinarySerializer.ReadString(resourceStream));
	}

	public Guid GetIdentifier()
	{
		return identifier;
	}

	private void SetIdentifier(Guid value)
	{
		identifier = value;
	}

	public string GetName()
	{
		return name;
	}

	private void SetName(string value)
	{
		name = value;
	}

	public override void SaveToStream(Stream outStream)
	{
		GetHeader().Save(outStream);
		BinarySerializer.Write(GetIdentifier(), outStream);
		BinarySerializer.Write(GetName(), outStream);
	}
}

internal sealed class ViewRequestKey
{
	private readonly ByteSignature source;

	private readonly FontBounds loadOptions;

	private readonly FlagSet viewOptions;

	private readonly FontFamilyKind format;

	private readonly FontPitch mode;

	private readonly int startPage;

	private readonly int endPage;

	public ViewRequestKey(ByteSignature source, FontBounds loadOptions, FlagSet viewOptions, FontFamilyKind format, FontPitch mode, int startPage, int endPage)
	{
		this.source = source;
		this.loadOptions = loadOptions;
		this.viewOptions = viewOptions;
		this.format = format;
		this.mode = mode;
		this.startPage = startPage;
		this.endPage = endPage;
	}

	public ByteSignature GetSource()
	{
		return source;
	}

	public FontBounds GetLoadOptions()
	{
		return loadOptions;
	}

	public FlagSet GetViewOptions()
	{
		return viewOptions;
	}

	public FontFamilyKind GetFormat()
	{
		return format;
	}

	public FontPitch GetMode()
	{
		return mode;
	}

	public int GetStartPage()
	{
		return startPage;
	}

	public int GetEndPage()
	{
		return endPage;
	}

	private bool Equals(ViewRequestKey other)
	{
		// Equal only when all seven parts match, including both page bounds.
		if (source.Equals(other.source) && loadOptions.Equals(other.loadOptions) && viewOptions.Equals(other.viewOptions) && format == other.format && mode == other.mode && startPage == other.startPage)
		{
			return endPage == other.endPage;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		// Requires the exact runtime type, so equality stays symmetric with any other key type.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return Equals((ViewRequestKey)obj);
	}

	public override int GetHashCode()
	{
		// Each part is folded in by multiplying the running value by 397 and XOR-ing the next
		// hash, so the same parts in different fields give different hashes; overflow wraps
		// silently in the default unchecked context.
		return (((((source.GetHashCode() * 397 ^ loadOptions.GetHashCode()) * 397 ^ viewOptions.GetHashCode()) * 397 ^ (int)format) * 397 ^ (int)mode) * 397 ^ startPage) * 397 ^ endPage;
	}
}
