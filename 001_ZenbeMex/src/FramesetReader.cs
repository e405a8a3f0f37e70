/*
 * Fills a Frameset tree from the builder's token reader. ReadFramesetElements walks the children
 * of a frameset element, recursing for nested framesets and handing frame elements to readFrame.
 * Each nested element gets a new Frameset that is added to the parent's ChildFramesets before it
 * is read. readRowSettings and readFrame read their own element's children the same way, while
 * readSize and readLinkType turn attribute text into units, numbers and link types. Unrecognised
 * names are handed to tokens.aauy().
 */
using System;

internal static class FramesetReader
{
	private static readonly char[] SizeSuffixChars = { '*', '%' };

	internal static void ReadFramesetElements(DocumentBuilder3 builder, ZenbeMex.Framesets.Frameset parent, bool parentIsRotated)
	{
		TokenReader3 tokens = builder.abfq();

		// Loops while aaux reports another child inside the current frameset element; the same
		// element name is matched below for nested framesets.
		while (tokens.aaux(StringTable.cgza(1247641690)))
		{
			string local = tokens.aavj();

			if (local == StringTable.cgza(1247786732))
			{
				readRowSettings(builder, parent);
			}
			else if (local == StringTable.cgza(1247786709))
			{
				parent.fgdh(WordEnumConverter.ParseTriState(tokens.damh()));
			}
			else if (local == StringTable.cgza(1246911457))
			{
				readSize(parent, tokens.damh());
			}
			else if (local == StringTable.cgza(1247037779))
			{
				parent.fgdi(tokens.damh());
			}
			else if (local == StringTable.cgza(1247262717))
			{
				// The new child is attached to the parent before its contents are read.
				ZenbeMex.Framesets.Frameset frameset = new ZenbeMex.Framesets.Frameset();
				parent.ChildFramesets.fgdx(frameset);
				readFrame(builder, frameset, parentIsRotated);
			}
			else if (local == StringTable.cgza(1247641690))
			{
				ZenbeMex.Framesets.Frameset child = new ZenbeMex.Framesets.Frameset();
				parent.ChildFramesets.fgdx(child);
				// Nested framesets recurse with the same parentIsRotated flag; no method here ever
				// changes it.
				ReadFramesetElements(builder, child, parentIsRotated);
			}
			else
			{
				tokens.aauy();
			}
		}
	}

	private static void readRowSettings(DocumentBuilder3 builder, ZenbeMex.Framesets.Frameset frameset)
	{
		TokenReader3 tokens = builder.abfq();
		LoadContext loadContext = builder.dawv();

		while (tokens.aaux(StringTable.cgza(1247786732)))
		{
			string local = tokens.aavj();

			if (local == StringTable.cgza(1247786683) || local == StringTable.cgza(1247786665))
			{
				// When damj() returns false, the value is not read and the setting keeps its
				// current value.
				if (!tokens.damj()) continue;
				frameset.fgdh(WordEnumConverter.ParseToggleState(tokens.aavj()));
			}
			else if (local == StringTable.cgza(1247139333))
			{
				frameset.fgdh(ContentFormatter.bpho(tokens.damh()));
			}
			else if (local == StringTable.cgza(1247022073))
			{
				frameset.fgdr(tokens.daml(loadContext));
			}
			else
			{
				tokens.aauy();
			}
		}
	}

	private static void readFrame(DocumentBuilder3 builder, ZenbeMex.Framesets.Frameset parent, bool parentIsRotated)
	{
		TokenReader3 tokens = builder.abfq();

		while (tokens.aaux(StringTable.cgza(1247262717)))
		{
			string local = tokens.aavj();

			if (local == StringTable.cgza(1247786650))
			{
				parent.fgdi(tokens.dami());
			}
			else if (local == StringTable.cgza(1247786647))
			{
				parent.fgdj(tokens.dami());
			}
			else if (local == StringTable.cgza(1247144043))
			{
				parent.fgdj(tokens.damh());
			}
			else if (local == StringTable.cgza(1247037779))
			{
				parent.fgdi(tokens.damh());
			}
			else if (local == StringTable.cgza(1247786636))
			{
				// When parentIsRotated is set, the value is read through a BoolParser and passed
				// to builder.abfr instead of taking the plain damh() text.
				parent.fgdh(parentIsRotated ? builder.abfr(((BoolParser)tokens).aaux(StringTable.cgza(1247139446), (string)null)) : tokens.damh());
			}
			else if (local == StringTable.cgza(1247615419))
			{
				readLinkType(parent, tokens.damh());
			}
			else if (local == StringTable.cgza(1247786615))
			{
				parent.fgdi(tokens.damj());
			}
			else if (local == StringTable.cgza(1247786585))
			{
				parent.fgdh(tokens.damj());
			}
			else if (local == StringTable.cgza(1246911457))
			{
				readSize(parent, tokens.damh());
			}
			else if (local != StringTable.cgza(1247786574))
			{
				tokens.aauy();
			}
		}
	}

	/// <summary>
	/// Maps the three recognised strings to FrameLinkType values; any other value throws
	/// InvalidOperationException with the value in its message.
	/// </summary>
	private static void readLinkType(ZenbeMex.Framesets.Frameset node, string value)
	{
		if (value == StringTable.cgza(1246911145))
			node.fgdh(FrameLinkType.Relative);
		else if (value == StringTable.cgza(1247160370))
			node.fgdh(FrameLinkType.Absolute);
		else if (value == StringTable.cgza(1247159308))
			node.fgdh(FrameLinkType.Default);
		else
			throw new InvalidOperationException(string.Format(StringTable.cgza(1247786559), value));
	}

	/// <summary>
	/// Picks the unit from the suffix, checking the Percent suffix first and falling back to
	/// Pixels. It then trims both '*' and '%' from each end, whatever the unit, and parses the rest
	/// with ParseIntOrMin. A null value throws on EndsWith.
	/// </summary>
	private static void readSize(ZenbeMex.Framesets.Frameset node, string value)
	{
		if (value.EndsWith(StringTable.cgza(1247031633), StringComparison.Ordinal))
			node.fgdh(FrameSizeUnit.Percent);
		else if (value.EndsWith(StringTable.cgza(1247081012), StringComparison.Ordinal))
			node.fgdh(FrameSizeUnit.Relative);
		else node.fgdh(FrameSizeUnit.Pixels);

		value = value.Trim(SizeSuffixChars);
		node.fgdh(FormatHelper.ParseIntOrMin(value));
	}
}
