/*
 * Holds a section header's text fields, its numeric kind and revision, and two 16-bit bit sets,
 * Options and Flags, together with its owning graphic and optional byte blocks. CopyFrom copies
 * every field except Owner and gives each block its own new array, so the copy shares no byte
 * arrays with the source. When the source has no blocks, the existing Blocks value is left
 * unchanged.
 */
using System;
using System.Collections;

internal sealed class SectionHeader2
{
	internal short Kind;

	internal string Title;

	internal string Author;

	internal string Description;

	internal short Revision;

	internal ushort Options = 512;

	internal ushort Flags = 79;

	internal string Category;

	internal string Keywords;

	internal string Checksum;

	[Tracked]
	internal SheetGraphic Owner;

	internal ArrayList Blocks;

	internal SectionHeader2(SheetGraphic owner)
	{
		Owner = owner;
		Kind = 0;
		Revision = 0;
	}

	internal void CopyFrom(SectionHeader2 src)
	{
		Kind = src.Kind;
		Title = src.Title;
		Author = src.Author;
		Description = src.Description;
		Revision = src.Revision;
		Options = src.Options;
		Flags = src.Flags;
		Category = src.Category;
		Keywords = src.Keywords;
		Checksum = src.Checksum;
		if (src.Blocks != null && src.Blocks.Count > 0)
		{
			Blocks = new ArrayList();
			foreach (byte[] rule in src.Blocks)
			{
				byte[] item = new byte[rule.Length];
				Array.Copy(rule, item, item.Length);
				Blocks.Add(item);
			}
		}
	}

	/// <summary>
	/// Clears the mask bits, then sets them again only when flag is true. For example, Flags of 79
	/// with mask 8 and false gives 71.
	/// </summary>
	internal void SetFlag(bool flag, int oldflag)
	{
		Flags = (ushort)((uint)(Flags & ~oldflag) | (uint)(flag ? oldflag : 0));
	}

	internal bool HasFlag(int oldflag)
	{
		return (Flags & oldflag) != 0;
	}

	internal void SetOption(bool flag, int newflag)
	{
		Options = (ushort)((uint)(Options & ~newflag) | (uint)(flag ? newflag : 0));
	}

	internal bool HasOption(int newflag)
	{
		return (Options & newflag) != 0;
	}
}
