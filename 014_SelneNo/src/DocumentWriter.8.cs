/*
 * Serializes drawing data as a flat sequence of code/value fields, each emitted through WriteField
 * with an integer code rendered as a string. WriteDocument and WriteEntry walk the larger
 * structures and hand nested nodes back through WriteChildren(this, stream), so entity nodes
 * reenter this writer. WriteNodes, WriteSegments and the small shape writers emit fixed field
 * orders for boundary and segment data. WriteOptional, WriteProperty, WriteNullable and WriteValue
 * decide whether a single value is written at all and turn typed values into strings through
 * FormatValue. Every call site passes AutoCadVersion.NONE with level 3 and flags 1, except two
 * code-67 fields in WriteEntry that pass flags 6.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SelneNo;

internal sealed partial class DocumentWriter : IRunnable
{
	/// <summary>
	/// Writes an opening pair of fields, then every entity from the image, then the children of
	/// each viewport container, then a closing field, so anything a child emits lands between the
	/// opening and closing fields; a null Viewports2 just skips the viewport pass.
	/// </summary>
	private void WriteDocument(StreamContainer stream, EldeTix image)
	{
		WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960263), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312935574), AutoCadVersion.NONE, 3, 1);
		foreach (ITextStyleNode item in image.GetEntities())
		{
			item.WriteChildren(this, stream);
		}
		if (image.Viewports2 != null)
		{
			foreach (IChildContainer container in image.Viewports2)
			{
				foreach (ITextStyleNode child in container.GetChildren())
				{
					child.WriteChildren(this, stream);
				}
			}
		}
		WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960628), AutoCadVersion.NONE, 3, 1);
	}

	/// <summary>
	/// For each config, writes a fixed run of fields: the weight under 53, palette X/Y under 43/44
	/// and kernel X/Y under 45/46. The index goes under 79 and is also the number of code-49 values
	/// that follow, so GetValues must hold at least GetIndex entries; an index of 3 writes
	/// values[0..2].
	/// </summary>
	internal void WriteSegments(List<IKernelConfig> configs, StreamContainer stream)
	{
		foreach (IKernelConfig item in configs)
		{
			WriteField(stream, 53.ToString(CultureInfo.InvariantCulture), FormatValue(item.GetWeight()), AutoCadVersion.NONE, 3, 1);
			WriteField(stream, 43.ToString(CultureInfo.InvariantCulture), FormatValue(item.GetPalette().X), AutoCadVersion.NONE, 3, 1);
			WriteField(stream, 44.ToString(CultureInfo.InvariantCulture), FormatValue(item.GetPalette().Y), AutoCadVersion.NONE, 3, 1);
			WriteField(stream, 45.ToString(CultureInfo.InvariantCulture), FormatValue(item.GetKernel().X), AutoCadVersion.NONE, 3, 1);
			WriteField(stream, 46.ToString(CultureInfo.InvariantCulture), FormatValue(item.GetKernel().Y), AutoCadVersion.NONE, 3, 1);
			WriteField(stream, 79.ToString(CultureInfo.InvariantCulture), FormatValue(item.GetIndex()), AutoCadVersion.NONE, 3, 1);
			for (int num = 0; num < item.GetIndex(); num++)
			{
				WriteField(stream, 49.ToString(CultureInfo.InvariantCulture), FormatValue(item.GetValues()[num]), AutoCadVersion.NONE, 3, 1);
			}
		}
	}

	/// <summary>
	/// Each loop starts with its path type under 92; bit 2 of that type picks which edge layout
	/// follows. A type of 3 (binary 11) takes the first branch and a type of 1 takes the second.
	/// Source count and handles close every loop either way.
	/// </summary>
	internal void WriteNodes(List<BoundaryLoop> loops, StreamContainer stream)
	{
		foreach (BoundaryLoop item in loops)
		{
			WriteField(stream, 92.ToString(CultureInfo.InvariantCulture), FormatValue(item.GetPathType()), AutoCadVersion.NONE, 3, 1);
			if ((item.GetPathType() & 2) == 2)
			{
				// In this branch each edge is read as a ToggleState; its two flags and size are
				// written, and only PointNode items contribute fields, as X under 10, Y under 20
				// and an optional bulge. Other node kinds are passed over silently.
				foreach (ToggleState toggle in item.GetEdges())
				{
					WriteField(stream, 72.ToString(CultureInfo.InvariantCulture), FormatValue(toggle.GetIsEnabled()), AutoCadVersion.NONE, 3, 1);
					WriteField(stream, 73.ToString(CultureInfo.InvariantCulture), FormatValue(toggle.GetIsVisible()), AutoCadVersion.NONE, 3, 1);
					WriteField(stream, 93.ToString(CultureInfo.InvariantCulture), FormatValue(toggle.GetSize()), AutoCadVersion.NONE, 3, 1);
					foreach (ITextStyleNode node in toggle.GetItems())
					{
						if (node is PointNode pointNode)
						{
							WriteField(stream, 10.ToString(CultureInfo.InvariantCulture), FormatValue(pointNode.GetPoint().X), AutoCadVersion.NONE, 3, 1);
							WriteField(stream, 20.ToString(CultureInfo.InvariantCulture), FormatValue(pointNode.GetPoint().Y), AutoCadVersion.NONE, 3, 1);
							WriteOptional(stream, pointNode.GetBulge());
						}
					}
				}
			}
			else
			{
				// Here each edge is read as a ColorTable2 whose items and colors are parallel
				// lists, paired by index.
				foreach (ColorTable2 table in item.GetEdges())
				{
					WriteField(stream, 93.ToString(CultureInfo.InvariantCulture), FormatValue(table.GetLimit()), AutoCadVersion.NONE, 3, 1);
					for (int i = 0; i < table.GetItems().Count; i++)
					{
						// The check runs inside the loop, so a table with zero items writes only
						// its limit and never compares the counts; with one or more items, a
						// length mismatch throws before the first color is written.
						if (table.GetItems().Count != table.GetColors().Count)
						{
							throw new Exception(StringDecoder.DecodeString(312935593));
						}
						// The color is written first, then the item's own fields; an item matching
						// none of the four types below leaves only this code-72 field. Type tests
						// run in order and the first match wins.
						WriteField(stream, 72.ToString(CultureInfo.InvariantCulture), FormatValue(table.GetColors()[i]), AutoCadVersion.NONE, 3, 1);
						if (table.GetItems()[i] is SplineWriter)
						{
							WritePolyline((SplineWriter)table.GetItems()[i], stream);
						}
						else if (table.GetItems()[i] is CadPointEntity2)
						{
							WriteEllipse((CadPointEntity2)table.GetItems()[i], stream);
						}
						else if (table.GetItems()[i] is CadPointEntity)
						{
							WriteLine((CadPointEntity)table.GetItems()[i], stream);
						}
						else if (table.GetItems()[i] is DwgEllipse)
						{
							WriteArc((DwgEllipse)table.GetItems()[i], stream);
						}
					}
				}
			}
			// The count comes from GetSourceCount and is written as given; the handles that follow
			// come from a separate enumeration, one code-330 field each.
			WriteField(stream, 97.ToString(CultureInfo.InvariantCulture), FormatValue(item.GetSourceCount()), AutoCadVersion.NONE, 3, 1);
			foreach (string handle in item.GetSourceHandles())
			{
				WriteField(stream, 330.ToString(CultureInfo.InvariantCulture), handle, AutoCadVersion.NONE, 3, 1);
			}
		}
	}

	/// <summary>
	/// Writes the first point under 10/20, the second under 11/21, the scale under 40, two angles
	/// under 50/51 and the style under 73.
	/// </summary>
	private void WriteArc(DwgEllipse arc, StreamContainer stream)
	{
		WriteField(stream, 10.ToString(CultureInfo.InvariantCulture), FormatValue(arc.GetFormat().X), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 20.ToString(CultureInfo.InvariantCulture), FormatValue(arc.GetFormat().Y), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 11.ToString(CultureInfo.InvariantCulture), FormatValue(arc.GetOwner().X), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 21.ToString(CultureInfo.InvariantCulture), FormatValue(arc.GetOwner().Y), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 40.ToString(CultureInfo.InvariantCulture), FormatValue(arc.GetScale()), AutoCadVersion.NONE, 3, 1);
		double value = arc.Width();
		double value2 = arc.Height();
		// When the style is set and equals 1, both angles are mirrored against 360; for example
		// Width 30 and Height 90 are written as 330 and 270. Any other style, or an unset one,
		// writes them unchanged.
		if (arc.GetStyle().IsSet && arc.GetStyle().Value == 1)
		{
			value = 360.0 - arc.Width();
			value2 = 360.0 - arc.Height();
		}
		WriteField(stream, 50.ToString(CultureInfo.InvariantCulture), FormatValue(value), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 51.ToString(CultureInfo.InvariantCulture), FormatValue(value2), AutoCadVersion.NONE, 3, 1);
		// The style is written directly through FormatValue, not WriteOptional, so it is emitted
		// even when not set.
		WriteField(stream, 73.ToString(CultureInfo.InvariantCulture), FormatValue(arc.GetStyle()), AutoCadVersion.NONE, 3, 1);
	}

	/// <summary>
	/// Writes a point under 10/20, then GetWidth under 40, Width and Height under 50/51 and
	/// Resolution under 73, always in this order.
	/// </summary>
	private void WriteLine(IDimensionSettings line, StreamContainer stream)
	{
		WriteField(stream, 10.ToString(CultureInfo.InvariantCulture), FormatValue(line.GetFormat().X), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 20.ToString(CultureInfo.InvariantCulture), FormatValue(line.GetFormat().Y), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 40.ToString(CultureInfo.InvariantCulture), FormatValue(line.GetWidth()), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 50.ToString(CultureInfo.InvariantCulture), FormatValue(line.Width()), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 51.ToString(CultureInfo.InvariantCulture), FormatValue(line.Height()), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 73.ToString(CultureInfo.InvariantCulture), FormatValue(line.Resolution()), AutoCadVersion.NONE, 3, 1);
	}

	/// <summary>
	/// Writes only two points: position under 10/20 and direction under 11/21.
	/// </summary>
	private void WriteEllipse(IDocumentNode3 node, StreamContainer stream)
	{
		WriteField(stream, 10.ToString(CultureInfo.InvariantCulture), FormatValue(node.get_Position().X), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 20.ToString(CultureInfo.InvariantCulture), FormatValue(node.get_Position().Y), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 11.ToString(CultureInfo.InvariantCulture), FormatValue(node.get_Direction().X), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 21.ToString(CultureInfo.InvariantCulture), FormatValue(node.get_Direction().Y), AutoCadVersion.NONE, 3, 1);
	}

	/// <summary>
	/// Writes header fields under 94 to 96, each value under 40, then each entry point under 10/20
	/// with its sample under 42 when one exists, then optional target and owner coordinates.
	/// </summary>
	private void WritePolyline(ISegmentSettings segment, StreamContainer stream)
	{
		WriteField(stream, 94.ToString(CultureInfo.InvariantCulture), FormatValue(segment.GetDegree()), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 73.ToString(CultureInfo.InvariantCulture), FormatValue(segment.GetLayer()), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 74.ToString(CultureInfo.InvariantCulture), FormatValue(segment.GetStyle()), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 95.ToString(CultureInfo.InvariantCulture), FormatValue(segment.GetKnotCount()), AutoCadVersion.NONE, 3, 1);
		WriteField(stream, 96.ToString(CultureInfo.InvariantCulture), FormatValue(segment.GetCodes()), AutoCadVersion.NONE, 3, 1);
		foreach (double item in segment.GetValues())
		{
			WriteField(stream, 40.ToString(CultureInfo.InvariantCulture), FormatValue(item), AutoCadVersion.NONE, 3, 1);
		}
		for (int num = 0; num < segment.GetEntries().Count; num++)
		{
			WriteField(stream, 10.ToString(CultureInfo.InvariantCulture), FormatValue(segment.GetEntries()[num].X), AutoCadVersion.NONE, 3, 1);
			WriteField(stream, 20.ToString(CultureInfo.InvariantCulture), FormatValue(segment.GetEntries()[num].Y), AutoCadVersion.NONE, 3, 1);
			// Samples may be shorter than entries; with 4 entries and 2 samples, only the first
			// two points get a code-42 field.
			if (num < segment.GetSamples().Count)
			{
				WriteField(stream, 42.ToString(CultureInfo.InvariantCulture), FormatValue(segment.GetSamples()[num]), AutoCadVersion.NONE, 3, 1);
			}
		}
		WriteOptional(stream, segment.GetTarget().GetX());
		WriteOptional(stream, segment.GetTarget().GetY());
		WriteOptional(stream, segment.GetOwner().GetX());
		WriteOptional(stream, segment.GetOwner().GetY());
	}

	private void WriteDocumentInfo(ObjectBase info, StreamContainer stream)
	{
		// The marker field is tied to the primary style: it appears only when that style is set,
		// ahead of the optional style fields.
		if (info.GetPrimaryStyle().IsSet)
		{
			WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961074), AutoCadVersion.NONE, 3, 1);
		}
		WriteOptional(stream, info.GetPrimaryStyle());
		WriteOptional(stream, info.GetSecondaryStyle());
		WriteOptional(stream, info.GetTertiaryStyle());
		WriteOptional(stream, info.GetHatchStyle());
		// Each item's string value is written under code 340 in list order.
		foreach (StringProperty value in info.GetItems())
		{
			WriteField(stream, 340.ToString(), value.Value, AutoCadVersion.NONE, 3, 1);
		}
		WriteOptional(stream, info.GetRegistry().GetX());
		WriteOptional(stream, info.GetRegistry().GetY());
		WriteOptional(stream, info.GetRegistry().GetZ());
		WriteOptional(stream, info.GetOwner());
		WriteOptional(stream, info.GetDefaultItem());
	}

	/// <summary>
	/// Writes the entry only when its caption is non-empty; otherwise nothing is emitted. The
	/// output is two blocks in sequence, the first using the title, name and primary-side settings,
	/// the second using the label, hint and secondary-side settings, with the filtered entities in
	/// between.
	/// </summary>
	private void WriteEntry(DictionaryEntry entry, StreamContainer stream)
	{
		// The value is cast with as and used directly, so the entry must hold a SettingsStore.
		SettingsStore settings = entry.Value as SettingsStore;
		if (!string.IsNullOrEmpty(settings.GetCaption()))
		{
			WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961498), AutoCadVersion.NONE, 3, 1);
			// num is reused as the field code for each following write and is reassigned before
			// every use.
			int num = 5;
			WriteField(stream, num.ToString(), settings.GetTitle(), AutoCadVersion.NONE, 3, 1);
			WriteOptional(stream, settings.GetMode());
			WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962385), AutoCadVersion.NONE, 3, 1);
			if (settings.GetEnabled())
			{
				// The code-67 field is written with flags 6 rather than 1 and appears only when
				// GetEnabled is true; the second block does the same for GetVisible.
				num = 67;
				WriteField(stream, num.ToString(), StringDecoder.DecodeString(312694656), AutoCadVersion.NONE, 3, 6);
			}
			num = 8;
			WriteField(stream, num.ToString(), settings.GetName(), AutoCadVersion.NONE, 3, 1);
			WriteOptional(stream, settings.GetTag());
			WriteOptional(stream, settings.GetScale());
			WriteOptional(stream, settings.GetMinimum());
			WriteOptional(stream, settings.GetPrimary());
			WriteOptional(stream, settings.GetGain());
			WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312935512), AutoCadVersion.NONE, 3, 1);
			num = 2;
			// The caption is written twice: here under code 2 and again below under a separately
			// decoded code.
			WriteField(stream, num.ToString(), settings.GetCaption(), AutoCadVersion.NONE, 3, 1);
			num = 70;
			// The level is converted with ToString and passed through PadLeft with width 6 before
			// being written under 70.
			WriteField(stream, num.ToString(), PadLeft(settings.GetLevel().ToString(), 6), AutoCadVersion.NONE, 3, 1);
			WriteOptional(stream, settings.GetThreshold());
			num = 10;
			WriteField(stream, num.ToString(), FormatValue(settings.GetOptions().X), AutoCadVersion.NONE, 3, 1);
			num = 20;
			WriteField(stream, num.ToString(), FormatValue(settings.GetOptions().Y), AutoCadVersion.NONE, 3, 1);
			num = 30;
			WriteField(stream, num.ToString(), FormatValue(settings.GetOptions().Z), AutoCadVersion.NONE, 3, 1);
			WriteField(stream, StringDecoder.DecodeString(312935525), settings.GetCaption(), AutoCadVersion.NONE, 3, 1);
			WriteOptional(stream, settings.GetSource());
			WriteOptional(stream, settings.GetTarget());
			WriteXdata(stream, settings.GetSession());
			// Only the entities returned by FilterNewEntities are written, each through its own
			// WriteChildren callback into this writer.
			foreach (ITextStyleNode item in FilterNewEntities(settings))
			{
				item.WriteChildren(this, stream);
			}
			WriteField(stream, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312935549), AutoCadVersion.NONE, 3, 1);
			num = 5;
			WriteField(stream, num.ToString(), settings.GetLabel(), AutoCadVersion.NONE, 3, 1);
			WriteOptional(stream, settings.GetMode());
			WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962385), AutoCadVersion.NONE, 3, 1);
			if (settings.GetVisible())
			{
				num = 67;
				WriteField(stream, num.ToString(), StringDecoder.DecodeString(312694656), AutoCadVersion.NONE, 3, 6);
			}
			num = 8;
			WriteField(stream, num.ToString(), settings.GetHint().Value, AutoCadVersion.NONE, 3, 1);
			WriteOptional(stream, settings.GetNote());
			WriteOptional(stream, settings.GetOffset());
			WriteOptional(stream, settings.GetMaximum());
			WriteOptional(stream, settings.GetSecondary());
			WriteOptional(stream, settings.GetBias());
			WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312935438), AutoCadVersion.NONE, 3, 1);
		}
	}

	/// <summary>
	/// The descriptor's Type, cast to int, is used as the field code. A value is written when set,
	/// or when unset but both having a default and being required; an unset descriptor with a
	/// default that is not required is skipped.
	/// </summary>
	internal void WriteOptional(StreamContainer stream, ValueDescriptorBase descriptor)
	{
		int recordType = (int)descriptor.Type;
		if (descriptor.IsSet || (descriptor.HasDefaultValue && descriptor.Required))
		{
			WriteField(stream, recordType.ToString(), FormatValue(descriptor), AutoCadVersion.NONE, 3, 1);
		}
	}

	/// <summary>
	/// The typed WriteProperty overloads format the value first and defer to the string overload,
	/// so formatting happens even when the value ends up not written.
	/// </summary>
	internal void WriteProperty(Dictionary<string, Dictionary<CadGroupCode, ValueDescriptorBase>> properties, StreamContainer stream, CadGroupCode code, int value, string section)
	{
		WriteProperty(properties, stream, code, FormatValue(value), section);
	}

	internal void WriteProperty(Dictionary<string, Dictionary<CadGroupCode, ValueDescriptorBase>> properties, StreamContainer stream, CadGroupCode code, short value, string section)
	{
		WriteProperty(properties, stream, code, FormatValue(value), section);
	}

	internal void WriteProperty(Dictionary<string, Dictionary<CadGroupCode, ValueDescriptorBase>> properties, StreamContainer stream, CadGroupCode code, double value, string section)
	{
		WriteProperty(properties, stream, code, FormatValue(value), section);
	}

	internal void WriteProperty(Dictionary<string, Dictionary<CadGroupCode, ValueDescriptorBase>> properties, StreamContainer stream, CadGroupCode code, bool value, string section)
	{
		WriteProperty(properties, stream, code, FormatValue(value), section);
	}

	internal void WriteProperty(Dictionary<string, Dictionary<CadGroupCode, ValueDescriptorBase>> properties, StreamContainer stream, CadGroupCode code, ValueDescriptorBase value, string section)
	{
		WriteProperty(properties, stream, code, FormatValue(value), section);
	}

	/// <summary>
	/// The descriptor is found by section and then by code. A missing key in either dictionary
	/// throws KeyNotFoundException. It uses the same set-or-required-default rule as WriteOptional.
	/// </summary>
	internal void WriteProperty(Dictionary<string, Dictionary<CadGroupCode, ValueDescriptorBase>> properties, StreamContainer stream, CadGroupCode code, string value, string section)
	{
		ValueDescriptorBase descriptor = properties[section][code];
		if (descriptor.IsSet || (descriptor.HasDefaultValue && descriptor.Required))
		{
			CadGroupCode groupCode = code;
			int recordType = (int)groupCode;
			WriteField(stream, recordType.ToString(), value, AutoCadVersion.NONE, 3, 1);
		}
	}

	/// <summary>
	/// The WriteNullable overloads skip the write entirely when the value is absent; otherwise they
	/// defer to the matching WriteValue and pass version, level and flags through unchanged.
	/// </summary>
	internal void WriteNullable(StreamContainer stream, CadGroupCode code, int? value, AutoCadVersion version, int level, int flags)
	{
		if (value.HasValue)
		{
			WriteValue(stream, code, value.Value, version, level, flags);
		}
	}

	/// <summary>
	/// The group code is converted with the invariant culture, so the code string does not depend
	/// on the current locale.
	/// </summary>
	internal void WriteValue(StreamContainer stream, CadGroupCode code, int value, AutoCadVersion version, int level, int flags)
	{
		CadGroupCode groupCode = code;
		int recordType = (int)groupCode;
		WriteField(stream, recordType.ToString(CultureInfo.InvariantCulture), FormatValue(value), version, level, flags);
	}

	internal void WriteNullable(StreamContainer stream, CadGroupCode code, short? value, AutoCadVersion version, int level, int flags)
	{
		if (value.HasValue)
		{
			WriteValue(stream, code, value.Value, version, level, flags);
		}
	}

	internal void WriteValue(StreamContainer stream, CadGroupCode code, short value, AutoCadVersion version, int level, int flags)
	{
		CadGroupCode groupCode = code;
		int recordType = (int)groupCode;
		WriteField(stream, recordType.ToString(CultureInfo.InvariantCulture), FormatValue(value), version, level, flags);
	}

	internal void WriteNullable(StreamContainer stream, CadGroupCode code, double? value, AutoCadVersion version, int level, int flags)
	{
		if (value.HasValue)
		{
			WriteValue(stream, code, value.Value, version, level, flags);
		}
	}

	internal void WriteValue(StreamContainer stream, CadGroupCode code, double value, AutoCadVersion version, int level, int flags)
	{
		CadGroupCode groupCode = code;
		int recordType = (int)groupCode;
		WriteField(stream, recordType.ToString(CultureInfo.InvariantCulture), FormatValue(value), version, level, flags);
	}

	/// <summary>
	/// Unlike the numeric overloads, an empty string is treated like null and produces no field;
	/// calling WriteValue directly would write it.
	/// </summary>
	internal void WriteNullable(StreamContainer stream, CadGroupCode code, string value, AutoCadVersion version, int level, int flags)
	{
		if (!string.IsNullOrEmpty(value))
		{
			WriteValue(stream, code, value, version, level, flags);
		}
	}

	internal void WriteValue(StreamContainer stream, CadGroupCode code, string value, AutoCadVersion version, int level, int flags)
	{
		CadGroupCode groupCode = code;
		int recordType = (int)groupCode;
		WriteField(stream, recordType.ToString(CultureInfo.InvariantCulture), value, version, level, flags);
	}

	/// <summary>
	/// Formats the bool with FormatValue and forwards it to the string WriteField with the same
	/// code, version, level and flags.
	/// </summary>
	internal void WriteField(StreamContainer stream, string code, bool value, AutoCadVersion version, int level, int flags)
	{
		WriteField(stream, code, FormatValue(value), version, level, flags);
	}
}
