/*
 * Writes a table row's formatting to the element writer held by the export context.
 * WriteProperties first writes a direction marker. It then walks the row's stored properties by
 * index, turning each known key into named values, a keyword or a border block. Finally it writes
 * the row height and the horizontal and vertical positioning, which are read from the row rather
 * than from the loop. explicitOnly limits the marker and the height to rows that store those keys,
 * and it drops one value for key 4020.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class TablePropertiesWriter2
{
	[ZenbeMex.XAttr.xzi]
	private readonly ExportContext context;
	internal static bool exportFlag;
	internal TablePropertiesWriter2(ExportContext context)
	{
		this.context = context;
	}
	/// <summary>
	/// Same as passing explicitOnly false, so the height is always written and the marker is
	/// written unless compact-size export is on.
	/// </summary>
	internal void WriteProperties(RowFormat rowFormat)
	{
		WriteProperties(rowFormat, false);
	}
	internal void WriteProperties(RowFormat rowFormat, bool explicitOnly)
	{
		WriteBidi(rowFormat, explicitOnly);
		// bedi() gives the number of stored entries, and bedq(i) and bedp(i) give the key and
		// value at position i, so keys are handled in the row's storage order rather than in the
		// order of this switch.
		for (int i = 0; i < rowFormat.bedi(); i++)
		{
			int key = rowFormat.bedq(i);
			object value = rowFormat.bedp(i);
			switch (key)
			{
			default:
				switch (key)
				{
				// Keys 4120 and 4380 are handled by WriteHeight and WriteBidi outside the loop;
				// these and the other keys in this list produce no output here.
				case 4120:
				case 4140:
				case 4170:
				case 4180:
				case 4190:
				case 4200:
				case 4330:
				case 4340:
				case 4380:
				case 5000:
				case 5010:
				case 10010:
					break;
				// One preferred width is written four times under different names, each time as
				// fjat() followed by its Type as an int.
				case 4290:
					Writer().bjza(StringTable.cgza(1247411615), ((PreferredWidth)value).fjat());
					Writer().bjza(StringTable.cgza(1247411908), (int)((PreferredWidth)value).Type);
					Writer().bjza(StringTable.cgza(1247411593), ((PreferredWidth)value).fjat());
					Writer().bjza(StringTable.cgza(1247411840), (int)((PreferredWidth)value).Type);
					Writer().bjza(StringTable.cgza(1247411691), ((PreferredWidth)value).fjat());
					Writer().bjza(StringTable.cgza(1247411795), (int)((PreferredWidth)value).Type);
					Writer().bjza(StringTable.cgza(1247411579), ((PreferredWidth)value).fjat());
					Writer().bjza(StringTable.cgza(1247411758), (int)((PreferredWidth)value).Type);
					break;
				case 4240:
					Writer().bjzc(StringTable.cgza(1247411573), (bool)value);
					break;
				case 4040:
					Writer().bjza(StringTable.cgza(1247411984), (bool)value);
					break;
				case 4360:
					// The stored flag is written inverted.
					Writer().bjza(StringTable.cgza(1247411671), !(bool)value);
					break;
				case 4010:
				{
					// When bjdb() is true, the test WriteBidi also uses, the alignment is first
					// passed through RowFormat.bjck before scn.dwix turns it into a keyword.
					TableAlignment alignment = (TableAlignment)value;
					if (rowFormat.bjdb())
					{
						alignment = RowFormat.bjck(alignment);
					}
					Writer().bjza(scn.dwix(alignment));
					break;
				}
				// With explicitOnly true, only the second of the two numbered values is written;
				// the trailing keyword is written either way.
				case 4020:
					if (!explicitOnly)
					{
						Writer().bjza(StringTable.cgza(1247411629), (int)value);
					}
					Writer().bjza(StringTable.cgza(1247411915), (int)value);
					Writer().bjza(StringTable.cgza(1247394900));
					break;
				case 4320:
					Writer().bjza(StringTable.cgza(1247411863), (int)value);
					Writer().bjza(StringTable.cgza(1247394875));
					break;
				case 4300:
					Writer().bjza(StringTable.cgza(1247411810), (int)value);
					Writer().bjza(StringTable.cgza(1247394858));
					break;
				case 4310:
					Writer().bjza(StringTable.cgza(1247411773), (int)value);
					Writer().bjza(StringTable.cgza(1247394841));
					break;
				case 4230:
					Writer().bjza(StringTable.cgza(1247409139), StringTable.cgza(1247409091), (PreferredWidth)value);
					break;
				case 4260:
					Writer().bjzb(StringTable.cgza(1247411556), StringTable.cgza(1247411355), (PreferredWidth)value);
					break;
				case 4250:
					Writer().bjzb(StringTable.cgza(1247411531), StringTable.cgza(1247411336), (PreferredWidth)value);
					break;
				// This key and the four after it are written only when bjef() is true; otherwise
				// continue moves to the next entry with no output.
				case 4210:
					if (!rowFormat.bjef())
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411514), (int)value);
					break;
				case 4270:
					if (!rowFormat.bjef())
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411422), (int)value);
					break;
				case 4220:
					if (!rowFormat.bjef())
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411393), (int)value);
					break;
				case 4280:
					if (!rowFormat.bjef())
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411325), (int)value);
					break;
				case 4350:
					if (!rowFormat.bjef())
					{
						continue;
					}
					Writer().bjzc(StringTable.cgza(1247411382), !(bool)value);
					break;
				case 4150:
					if (!rowFormat.bjdt())
					{
						continue;
					}
					Writer().bjza(scn.dwix((RelativeHorizontalPosition)value));
					break;
				case 4160:
					if (!rowFormat.bjdv())
					{
						continue;
					}
					Writer().bjza(scn.dwix((RelativeVerticalPosition)value));
					break;
				// Border entries whose value is null are skipped. Otherwise a keyword is written
				// and the border is passed to BorderWriter.WriteIfVisible with the same context.
				case 4060:
					if (value == null)
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411930));
					BorderWriter.WriteIfVisible(context, (Border)value);
					break;
				case 4080:
					if (value == null)
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411878));
					BorderWriter.WriteIfVisible(context, (Border)value);
					break;
				case 4050:
					if (value == null)
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411825));
					BorderWriter.WriteIfVisible(context, (Border)value);
					break;
				case 4070:
					if (value == null)
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411788));
					BorderWriter.WriteIfVisible(context, (Border)value);
					break;
				case 4090:
					if (value == null)
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411743));
					BorderWriter.WriteIfVisible(context, (Border)value);
					break;
				case 4100:
					if (value == null)
					{
						continue;
					}
					Writer().bjza(StringTable.cgza(1247411720));
					BorderWriter.WriteIfVisible(context, (Border)value);
					break;
				case 4005:
					Writer().bjza(StringTable.cgza(1247305438), (int)value);
					break;
				case 4510:
					Writer().bjza(StringTable.cgza(1247408963), (int)value);
					break;
				case 4500:
					Writer().bjza(StringTable.cgza(1247408988), (int)value);
					break;
				}
				break;
			}
		}
		WriteHeight(rowFormat, explicitOnly);
		WritePositioning(rowFormat);
	}
	private void WriteBidi(RowFormat rowFormat, bool explicitOnly)
	{
		// Compact-size export omits the direction marker whatever explicitOnly says.
		if (context.agbt().ExportCompactSize)
		{
			return;
		}
		// With explicitOnly, the marker is written only when key 4380 is stored; bjdb() picks
		// which of the two markers is written.
		if (!explicitOnly || rowFormat.bedm(4380))
		{
			if (rowFormat.bjdb())
			{
				Writer().bjza(StringTable.cgza(1247411635));
			}
			else
			{
				Writer().bjza(StringTable.cgza(1247411649));
			}
		}
	}
	private void WriteHeight(RowFormat rowFormat, bool explicitOnly)
	{
		if (explicitOnly && !rowFormat.bedm(4120))
		{
			return;
		}
		// The height goes under one name, with its sign encoding the rule: AtLeast keeps bjdl()
		// positive, Exactly negates it, and Auto or any other rule writes 0. For example, a height
		// of 300 with Exactly writes -300.
		switch (rowFormat.bjdk())
		{
		case HeightRule.AtLeast:
			Writer().bjza(StringTable.cgza(1247409073), rowFormat.bjdl());
			break;
		case HeightRule.Exactly:
			Writer().bjza(StringTable.cgza(1247409073), -rowFormat.bjdl());
			break;
		case HeightRule.Auto:
		default:
			Writer().bjza(StringTable.cgza(1247409073), 0);
			break;
		}
	}
	private void WritePositioning(RowFormat rowFormat)
	{
		WriteHorizontalPosition(rowFormat);
		WriteVerticalPosition(rowFormat);
	}
	private void WriteVerticalPosition(RowFormat rowFormat)
	{
		if (rowFormat.bjdx())
		{
			// The sign of the offset picks which of two names it is written under; the value
			// itself is written unchanged.
			Writer().bjza((rowFormat.bjdy() < 0) ? StringTable.cgza(1247409107) : StringTable.cgza(1247411966), rowFormat.bjdy());
		}
		if (rowFormat.bjdz())
		{
			VerticalAlignment alignment = rowFormat.bjea();
			// Alignment 0 writes nothing. Inline writes no alignment keyword but adds a separate
			// keyword unless key 4340 is stored on the row.
			if ((int)alignment != 0 && alignment != VerticalAlignment.Inline)
			{
				Writer().bjza(scn.dwix(alignment));
			}
			if (alignment == VerticalAlignment.Inline && !rowFormat.bedm(4340))
			{
				Writer().bjza(StringTable.cgza(1247394824));
			}
		}
	}
	private void WriteHorizontalPosition(RowFormat rowFormat)
	{
		if (rowFormat.bjeb())
		{
			Writer().bjza((rowFormat.bjec() < 0) ? StringTable.cgza(1247409123) : StringTable.cgza(1247411971), rowFormat.bjec());
		}
		if (rowFormat.bjed())
		{
			HorizontalAlignment alignment = rowFormat.bjee();
			if ((int)alignment != 0)
			{
				Writer().bjza(scn.dwix(alignment));
			}
		}
	}
	/// <summary>
	/// The writer is fetched from the context on every call, so each write goes to whatever agbu()
	/// returns at that moment.
	/// </summary>
	private ElementWriter Writer()
	{
		return context.agbu();
	}
}
