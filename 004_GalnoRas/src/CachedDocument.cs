/*
 * Holds a document key and modification date on top of the serializable base, taken from
 * constructor arguments or read back from a stream after the base data, and writes them back after
 * the base content in WriteSourceKind.
 */
using System;
using System.Diagnostics;
using System.IO;

internal abstract class CachedDocument : SerializableDocument
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string documentKey;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DateTime modificationDate;

	public CachedDocument(string documentKey, DateTime modified)
	{
		string a = documentKey;
		string b = "documentKey";
		ArgumentGuard3.NotNull(a, b);
		this.documentKey = documentKey;
		modificationDate = modified;
	}

	public CachedDocument(Stream s)
		: base(s)
	{
		// Reads in the order WriteSourceKind writes (base data, then key, then date), so changing
		// one order without the other misreads the stream.
		documentKey = BinarySerializer.ReadString(s);
		modificationDate = BinarySerializer.ReadDateTime(s);
	}

	public override string DocumentKey
	{
		get
		{
			return documentKey;
		}
	}

	public override DateTime ModificationDate
	{
		get
		{
			return modificationDate;
		}
	}

	internal override void WriteSourceKind(Stream s)
	{
		base.WriteSourceKind(s);
		BinarySerializer.Write(documentKey, s);
		BinarySerializer.Write(modificationDate, s);
	}
}
