/*
 * Writes a section collection as markup under section id 91. An opening element gets attributes
 * taken from the build context and the collection. Each optional attribute is written only when
 * its value differs from the default. One nested element follows for each entry, built by
 * WriteEntry. Each thj call is matched by a parameterless thh call that follows its content.
 */
using System.Globalization;

internal sealed class RecordBlockWriter : WriterBase3
{
	private SectionCollection sections;

	[Tracked]
	private BuildContext context;

	internal RecordBlockWriter(BuildContext context, SectionCollection sections)
	{
		this.context = context;
		this.sections = sections;
	}

	internal override int SectionId()
	{
		return 91;
	}

	internal override void WriteContent(MarkupWriter writer)
	{
		// Two context values come first, then the collection's id converted by ColorCodec.
		writer.thj(StringPool.Lookup(-187955860));
		writer.thh(StringPool.Lookup(-187696177), context.bbck.nvq());
		writer.thh(StringPool.Lookup(-187922764), context.bbck.nvp());
		writer.thh(StringPool.Lookup(-188006976), ColorCodec.ToText(sections.sectionId));
		// The four flags that are normally true are written only when false. The three that are
		// normally false are written only when true.
		if (!sections.isEnabled)
		{
			writer.thh(StringPool.Lookup(-188005440), StringPool.Lookup(-187721598));
		}
		if (sections.isEncrypted)
		{
			writer.thh(StringPool.Lookup(-188012908), StringPool.Lookup(-187720485));
		}
		if (!sections.isWritable)
		{
			writer.thh(StringPool.Lookup(-188005417), StringPool.Lookup(-187721598));
		}
		if (!sections.isVisible)
		{
			writer.thh(StringPool.Lookup(-188005467), StringPool.Lookup(-187721598));
		}
		if (!sections.isReadable)
		{
			writer.thh(StringPool.Lookup(-188005456), StringPool.Lookup(-187721598));
		}
		if (sections.isSigned)
		{
			writer.thh(StringPool.Lookup(-187955469), StringPool.Lookup(-187720485));
		}
		// Attributes at their default value are omitted: a timeout of 30, a section count of 0 and
		// a major version of 1.
		if (sections.timeoutSeconds != 30)
		{
			writer.thh(StringPool.Lookup(-188005496), ColorCodec.ToIntText(sections.timeoutSeconds));
		}
		if (sections.isCompressed)
		{
			writer.thh(StringPool.Lookup(-188005786), StringPool.Lookup(-187720485));
		}
		if (sections.sectionCount != 0)
		{
			writer.thh(StringPool.Lookup(-188005774), ColorCodec.ToIntText((int)sections.sectionCount));
		}
		if (sections.majorVersion != 1)
		{
			writer.thh(StringPool.Lookup(-187814922), ColorCodec.ToIntText((int)sections.majorVersion));
		}
		// Each item contributes its items metadata as one child element, in the collection's
		// enumeration order.
		foreach (ListenerHub item in sections)
		{
			WriteEntry(writer, item.items);
		}
		writer.thh();
		writer.thk();
	}

	/// <summary>
	/// Writes one entry element. Its required attributes come first, then optional numbers, then
	/// optional lists of values.
	/// </summary>
	private void WriteEntry(MarkupWriter writer, FileMetadata entry)
	{
		writer.thj(StringPool.Lookup(-187846505));
		writer.thh(StringPool.Lookup(-188006976), ColorCodec.ToText(entry.bgep));
		// The timestamp is formatted with the invariant culture, so the text does not change with
		// the machine's locale.
		writer.thh(StringPool.Lookup(-187747962), entry.Timestamp.ToString(StringPool.Lookup(-187993825), CultureInfo.InvariantCulture));
		writer.thh(StringPool.Lookup(-187922930), entry.bgex);
		writer.thh(StringPool.Lookup(-188005811), ColorCodec.ToIntText((int)entry.bges));
		writer.thh(StringPool.Lookup(-188005796), entry.bget);
		// Both of these numbers are left out when zero.
		if (entry.bger != 0)
		{
			writer.thh(StringPool.Lookup(-188005843), ColorCodec.ToIntText((int)entry.bger));
		}
		if (entry.Offset != 0)
		{
			writer.thh(StringPool.Lookup(-188005840), ColorCodec.ToIntText((int)entry.Offset));
		}
		// Indices are written whenever the array exists, even if it is empty. In that case only a
		// count of 0 is written. Offsets, by contrast, are skipped when empty.
		if (entry.Indices != null)
		{
			writer.thj(StringPool.Lookup(-188005881));
			writer.thh(StringPool.Lookup(-187909238), ColorCodec.ToIntText(entry.Indices.Length));
			int[] array = entry.Indices;
			// Each index becomes its own child element holding one value attribute.
			foreach (int value in array)
			{
				writer.thj(StringPool.Lookup(-188014606));
				writer.thh(StringPool.Lookup(-187710620), ColorCodec.ToIntText(value));
				writer.thh();
			}
			writer.thh();
		}
		if (entry.Offsets != null && entry.Offsets.Length != 0)
		{
			writer.thj(StringPool.Lookup(-188005866));
			writer.thh(StringPool.Lookup(-187909238), ColorCodec.ToIntText(entry.Offsets.Length));
			int[] array2 = entry.Offsets;
			foreach (int value2 in array2)
			{
				writer.thj(StringPool.Lookup(-188005661));
				writer.thh(StringPool.Lookup(-187698922), ColorCodec.ToIntText(value2));
				writer.thh();
			}
			writer.thh();
		}
		writer.thh();
	}
}
