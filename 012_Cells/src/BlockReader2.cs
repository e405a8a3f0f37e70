/*
 * Reads one length-prefixed block of tagged fields from a ByteReader2 until a field number of 0 is
 * read. Fields 1 and 2 are strings that set the latest value and are also appended to a history
 * list. Fields 3 and 4 are nested blocks that each read themselves from the same reader. Unknown
 * fields are skipped.
 */
using System.Collections.Generic;

internal sealed class BlockReader2
{
	internal BlockReader2()
	{
	}

	internal void ReadFrom(ByteReader2 r)
	{
		// The length prefix is consumed here, but the loop ends only on a 0 field number, not on a
		// byte count.
		r.ReadLengthPrefix();
		for (;;)
		{
			ReadToken token = r.ReadTagWire();
			switch (token.FieldNumber)
			{
			case 0:
				return;
			case 1:
				this.primaryTag = r.ReadString();
				// Both the latest value and the full history are kept, so a repeated field 1
				// overwrites primaryTag but still adds a list entry.
				this.primaryTags.Add(this.primaryTag);
				break;
			case 2:
				this.secondaryTag = r.ReadString();
				this.secondaryTags.Add(this.secondaryTag);
				break;
			case 3:
				// A repeated field 3 or 4 replaces the earlier nested object with a freshly read
				// one.
				this.nestedBlock = new BlockData();
				this.nestedBlock.Read(r);
				break;
			case 4:
				this.extraBlock = new ExtensionBlock();
				this.extraBlock.Read(r);
				break;
			default:
				r.SkipField(token.Tag);
				break;
			}
		}
	}

	internal string primaryTag;

	internal string secondaryTag;

	private List<string> primaryTags = new List<string>();

	private List<string> secondaryTags = new List<string>();

	internal BlockData nestedBlock;

	internal ExtensionBlock extraBlock;
}
