/*
 * Holds a GUID and an array of names alongside a FileHeader; one constructor builds the header
 * from position and size with RecordKind2.LeftTop, and the other takes a header that has already
 * been read, then reads the GUID and the names from the stream.
 */
using System;
using System.IO;

internal sealed class DocumentEntry : ContentSerializer
{
	private Guid identifier;

	private string[] names;

	public DocumentEntry(int X, int Y, int width, int height, Guid identifier, string[] names)
		: base(new FileHeader(X, Y, width, height, RecordKind2.LeftTop))
	{
		SetIdentifier(identifier);
		SetNames(names);
	}

	public DocumentEntry(FileHeader header, Stream stream)
		: base(header)
	{
		SetIdentifier(BinarySerializer.ReadGuid(stream));
		SetNames(BinarySerializer.ReadStrings(stream));
	}

	public Guid GetIdentifier()
	{
		return identifier;
	}

	private void SetIdentifier(Guid value)
	{
		identifier = value;
	}

	public string[] GetNames()
	{
		return names;
	}

	private void SetNames(string[] value)
	{
		names = value;
	}

	public override void Save(Stream stream)
	{
		GetHeader().Save(stream);
		// Written in the same order the stream constructor reads them.
		BinarySerializer.Write(GetIdentifier(), stream);
		BinarySerializer.Write(GetNames(), stream);
	}
}
