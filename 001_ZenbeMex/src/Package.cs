using System;
using System.IO;

/// <summary>
/// Collection of named parts that can be read from and written to an archive stream.
/// </summary>
internal sealed class Package
{
	readonly NamedItemCollection2 parts;


	/// <summary>
	/// Initializes an empty part collection.
	/// </summary>
	internal Package()
	{
		this.parts = new NamedItemCollection2();
	}

	/// <summary>
	/// Initializes the part collection from a byte stream.
	/// </summary>
	/// <param name="input">The stream.</param>
	internal Package(Stream input) : this()
	{
		this.ReadParts(input);
	}

	/// <summary>
	/// Fills an empty collection with parts.
	/// </summary>
	/// <param name="input">The stream to read the parts from.</param>
	private void ReadParts(Stream input)
	{
		// The reader is disposed in the finally block even when reading a part throws.
		EntryStreamReader reader = new EntryStreamReader(input);
		try
		{
			while (reader.MoveNext())
			{
				// Each part is added before its bytes are copied, so a failed copy leaves a
				// partially filled part in the collection.
				DocumentSource part = new DocumentSource(FormatHelper3.PrependPrefix(reader.GetEntryName()));
				this.GetParts().Add(part);
				reader.CopyEntryTo(part.GetBuffer());
				// The buffer is rewound so that later readers start at the first byte.
				part.GetBuffer().Position = 0;
			}
		}
		finally
		{
			((global::System.IDisposable)reader).Dispose();
		}
	}


	/// <summary>
	/// Enumerates parts in the collection.
	/// </summary>
	/// <returns>The parts.</returns>
	internal NamedItemCollection2 GetParts()
	{
		return parts;
	}

	/// <summary>
	/// Gets a part by one of its paths.
	/// </summary>
	/// <param name="paths">Paths to look for.</param>
	/// <returns>The part found or null.</returns>
	internal DocumentSource FindPart(string[] paths)
	{
		// A null array finds nothing. Parts are checked in collection order and the first part
		// matching any path wins, using ordinal string equality.
		if (paths == null) return null;
		foreach (DocumentSource part in GetParts())
		{
			foreach (string path in paths)
				if (part.GetPath() == path)
					return part;
		}
		return null;
	}


	/// <summary>
	/// Serializes the collection into an output stream.
	/// </summary>
	/// <param name="output">The stream.</param>
	/// <param name="leadingText">Text stored in a leading entry when the collection has none.</param>
	internal void WriteArchive(Stream output, string leadingText)
	{
		PackageWriter2 writer = new PackageWriter2(output);
		// The leading entry is written first, and only when neither name is present. ASCII
		// encoding turns non-ASCII characters in leadingText into '?'.
		if (FindPart(new string[] { StringTable2.Lookup(-2076591952), StringTable2.Lookup(-2076354841) }) == null)
			writer.AddEntry(StringTable2.Lookup(-2076354841), System.Text.Encoding.ASCII.GetBytes(leadingText));
		foreach (DocumentSource part in GetParts())
		{
			// Buffers are rewound before copying, since earlier reads may have moved them.
			part.GetBuffer().Position = 0;
			if (part.HasValidProvider())
				writer.AddEntry(part.GetFileName(), part.GetBuffer().ToArray());
			else
				writer.AddEntry(part.GetFileName(), (Stream)part.GetBuffer());
		}
		writer.Finish();
	}

	/// <summary>
	/// Creates a part with the given name, relative to the given part if any, and adds it to the collection.
	/// </summary>
	/// <param name="aRelativeTo">Part the name is relative to, or null.</param>
	/// <param name="aName">Name of the new part.</param>
	/// <returns>The new part.</returns>
	public DocumentSource AddPart(DocumentSource aRelativeTo, string aName)
	{
		// A null relative part leaves the name as given. Duplicate names are not checked: a second
		// part is added, and FindPart still returns the earlier one.
		if (aRelativeTo != null)
			aName = ArchiveBase.CombinePath(aRelativeTo.GetPath(), aName);
		DocumentSource part = new DocumentSource(aName);
		this.GetParts().Add(part);
		return part;
	}
}
