/*
 * Pairs a text with a change type, and reads or replaces one named entry in a container stream
 * loaded through DocumentSource. ExtractEntry tries the given names in order, matching
 * case-insensitively, and copies the first hit into a new MemoryStream. ReplaceEntry rebuilds the
 * container into a buffer and then overwrites the caller's stream with it.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ChangeRecord2
{
	private string text;
	public GalnoRas.Comparison.Options.ChangeType changeType;
	public ChangeRecord2(string text, GalnoRas.Comparison.Options.ChangeType changeType)
	{
		SetText(text);
		this.changeType = changeType;
	}
	public string GetText()
	{
		return text;
	}
	public void SetText(string value)
	{
		text = value;
	}
}

internal sealed class ZipEntryHelper
{
	public MemoryStream ExtractEntry(Stream stream, string zipEntryPath, bool isMandatory)
	{
		return ExtractEntry(stream, new string[1] { zipEntryPath }, isMandatory);
	}

	/// <summary>
	/// Names are tried in array order and the first one present wins, even if a later one also
	/// exists: with {"a.xml", "b.xml"} and both present, a.xml is returned.
	/// </summary>
	public MemoryStream ExtractEntry(Stream stream, string[] zipEntryPaths, bool isMandatory)
	{
		using (DocumentSource container = DocumentSource.Load(stream))
		{
			ICollection<ChangeScope> entries = container.GetEntries();
			ChangeScope foundEntry = null;
			string[] array = zipEntryPaths;
			for (int i = 0; i < array.Length; i++)
			{
				string entryName = array[i];
				bool flag = false;
				foreach (ChangeScope entry in entries)
				{
					if (string.Equals(entry.GetName(), entryName, StringComparison.OrdinalIgnoreCase))
					{
						foundEntry = entry;
						flag = true;
						break;
					}
				}
				if (flag)
				{
					break;
				}
			}
			if (foundEntry == null)
			{
				if (isMandatory)
				{
					throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException("One of ZIP entries MUST exist");
				}
				return null;
			}
			MemoryStream memoryStream = new MemoryStream();
			foundEntry.ExtractTo(memoryStream);
			return memoryStream;
		}
	}

	public void ReplaceEntry(Stream stream, string zipEntryPath, byte[] content)
	{
		using (MemoryStream stream2 = new MemoryStream())
		{
			using (DocumentSource container = DocumentSource.Load(stream))
			{
				container.AddEntry(zipEntryPath, content);
				container.Save(stream2);
			}
			// Truncation happens only after the rebuilt container is saved to the buffer, so a
			// failure in Load, AddEntry or Save leaves the original stream untruncated.
			stream.SetLength(0L);
			BinaryCodec.CopyStream(stream2, stream);
		}
	}
}
