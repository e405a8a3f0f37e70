/*
 * Lazily parses the stream into a root node and uses that root either to read a name or to wrap
 * content in markup around it.
 */
using System;
using System.IO;

sealed class StreamDocument : INameLookup
{
	private Stream stream;

	private bool loaded;

	private ElementNode5 root;

	internal StreamDocument(Stream stream)
	{
		this.stream = stream;
		this.loaded = false;
	}

	private ElementNode5 LoadRoot()
	{
		// The flag is set before parsing, so parsing runs at most once. A null stream leaves the
		// root null, and ReadRootName then throws.
		if (!this.loaded)
		{
			this.loaded = true;
			if (this.stream == null)
			{
				return null;
			}
			ArchiveBuilder builder = NodeLookup.ParseStreamDefault(this.stream);
			this.root = builder.GetHeader();
		}
		return this.root;
	}

	public string ReadRootName()
	{
		return this.LoadRoot().bwuv().bibl().azdo(StringPool.Lookup(-187747854)).bwun;
	}

	public bool IsAvailable()
	{
		return true;
	}

	public string WriteDocument(string content)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		MarkupWriter markupWriter = new MarkupWriter(stringBuilder);
		markupWriter.thk(true);
		markupWriter.thj(StringPool.Lookup(-187972669));
		markupWriter.thh(StringPool.Lookup(-187811387), content);
		string elementName = this.LoadRoot().apvu();
		markupWriter.thj(elementName);
		// The root element name must contain a colon, since the prefix before it forms this
		// attribute name. Without one, Substring gets length -1 and throws.
		markupWriter.thh(StringPool.Lookup(-187813348) + elementName.Substring(0, elementName.IndexOf(':')), StringPool.Lookup(-187837669));
		markupWriter.thh(StringPool.Lookup(-187696177), string.Empty);
		markupWriter.thl(this.LoadRoot().cdoz);
		markupWriter.thh();
		markupWriter.thh();
		markupWriter.thk();
		return stringBuilder.ToString();
	}
}
