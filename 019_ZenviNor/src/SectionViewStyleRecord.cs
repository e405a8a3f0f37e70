/*
 * Writes a CadSectionViewStyle as a SECTIONVIEWSTYLE object record. CollectReferences turns the
 * style's hex handle strings into HandleEntry items and clears noHardOwner when a hard owner is
 * present. Close writes that flag in the header, then the fixed field sequence, then the collected
 * entries through OnInitialize. So the flag shows a hard owner only if CollectReferences ran
 * before Close. Subclasses can insert fields through OnWriteExtras.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class SectionViewStyleRecord : CadObjectRecord3
{
	protected ZenviNor.FileFormats.Cad.CadObjects.CadSectionViewStyle style;

	/// <summary>
	/// Starts true in the constructor and is cleared only when CollectReferences finds a HardOwner.
	/// </summary>
	private bool noHardOwner;

	private List<HandleEntry> references;

	public SectionViewStyleRecord(BitWriter5 buffer, ZenviNor.FileFormats.Cad.CadObjects.CadSectionViewStyle sectionViewStyle, DimensionData data)
		: base(AcDbObjectType.SECTIONVIEWSTYLE, data)
	{
		SetBuffer(buffer);
		style = sectionViewStyle;
		SetReferences(new List<HandleEntry>());
		noHardOwner = true;
	}

	public override void Close()
	{
		WriteXData(style.XdataContainer);
		// The write order below is the record layout. Moving or dropping a write shifts every
		// later field.
		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(style.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(noHardOwner);
		GetObjectReader().__ne7c4a80647f50e22ac669485(false);
		WriteSmallInt(style.ModelDocClassVersion);
		WriteString(style.Description);
		WriteFlag(style.IsModifiedForRecompute);
		// Subclass fields go here, between IsModifiedForRecompute and ClassVersion.
		OnWriteExtras();
		WriteSmallInt(style.ClassVersion);
		WriteInteger(style.Flags);
		WriteColor(style.IdentifierColor);
		WriteDouble(style.IdentifierHeight);
		WriteString(style.IdentifierExcludeCharacters);
		WriteColor(style.ArrowSymbolColor);
		WriteDouble(style.ArrowSymbolSize);
		WriteDouble(style.ArrowSymbolExtensionLength);
		WriteSmallInt(style.CuttingPlaneLineWeight);
		WriteColor(style.CuttingPlaneColor);
		WriteSmallInt(style.BendLineWeight);
		WriteColor(style.BendLineColor);
		WriteDouble(style.BendLineLength);
		WriteDouble(style.EndLineLength);
		WriteColor(style.ViewLabelTextColor);
		WriteDouble(style.ViewLabelTextHeight);
		WriteInteger(style.ViewLabelAttachment);
		WriteDouble(style.ViewLabelOffset);
		WriteInteger(style.ViewLabelAlignment);
		WriteString(style.ViewLabelPattern);
		WriteColor(style.HatchColor);
		WriteColor(style.HatchBackgroundColor);
		WriteDouble(style.HatchScale);
		WriteInteger(style.HatchTransparency);
		WriteString(style.HatchPattern);
		// Two constant false flags occupy fixed slots in the layout.
		WriteFlag(false);
		WriteFlag(false);
		WriteSmallInt(style.IdentifierPosition);
		WriteDouble(style.IdentifierOffset);
		WriteSmallInt(style.ArrowPosition);
		WriteDouble(style.EndLineOvershoot);
		// The angle count comes first so that the list of angles that follows can be bounded.
		WriteInteger(style.HatchAngels.Count);
		foreach (double hatchAngel in style.HatchAngels)
		{
			WriteDouble(hatchAngel);
		}
		// References are emitted last, in the order CollectReferences added them.
		OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 items)
	{
		// Handles are parsed as hexadecimal, so "1F" becomes 31. Text that is not hex makes
		// Convert.ToInt64 throw FormatException.
		if (!string.IsNullOrEmpty(style.SoftOwner))
		{
			long softOwner = Convert.ToInt64(style.SoftOwner, 16);
			HandleEntry item = new HandleEntry();
			item.SetCode(4);
			item.SetIndex(CountSignificantBytes(softOwner));
			item.SetHandle(softOwner);
			// Chooses an entry from the distance between this record's start position and its soft
			// owner. If the start is 0x20 and the owner is 0x1F, the offset is 1 and a code 8
			// entry with handle 0 is added. If the owner is 0x10, the offset is 16 and a code 12
			// entry carries 16. A zero or negative offset falls back to the absolute code 4 entry.
			long offset = GetStartPosition() - softOwner;
			if (offset == 1L)
			{
				HandleEntry nextEntry = new HandleEntry();
				nextEntry.SetCode(8);
				nextEntry.SetIndex(0);
				nextEntry.SetHandle(0L);
				GetReferences().Add(nextEntry);
			}
			else if (offset > 1)
			{
				HandleEntry offsetEntry = new HandleEntry();
				offsetEntry.SetCode(12);
				offsetEntry.SetIndex(CountSignificantBytes(offset));
				offsetEntry.SetHandle(offset);
				GetReferences().Add(offsetEntry);
			}
			else
			{
				GetReferences().Add(item);
			}
			// When the style has reactors, the absolute code 4 entry is appended as well. In the
			// fallback case it therefore appears twice.
			if (style.Numreactors > 0)
			{
				GetReferences().Add(item);
			}
		}
		if (!string.IsNullOrEmpty(style.HardOwner))
		{
			// The hard owner gets a code 3 entry.
			long hardOwner = Convert.ToInt64(style.HardOwner, 16);
			HandleEntry hardOwnerEntry = new HandleEntry();
			hardOwnerEntry.SetCode(3);
			hardOwnerEntry.SetIndex(CountSignificantBytes(hardOwner));
			hardOwnerEntry.SetHandle(hardOwner);
			GetReferences().Add(hardOwnerEntry);
			noHardOwner = false;
		}
		// The remaining handles each get a code 5 entry, added in a fixed order: identifier style,
		// arrow start, arrow end, plane line type, bend line type, view label text style. An empty
		// or null string adds nothing.
		if (!string.IsNullOrEmpty(style.IdentifierStyleHandle))
		{
			long identifierStyle = Convert.ToInt64(style.IdentifierStyleHandle, 16);
			HandleEntry identifierStyleEntry = new HandleEntry();
			identifierStyleEntry.SetCode(5);
			identifierStyleEntry.SetIndex(CountSignificantBytes(identifierStyle));
			identifierStyleEntry.SetHandle(identifierStyle);
			GetReferences().Add(identifierStyleEntry);
		}
		if (!string.IsNullOrEmpty(style.ArrowStartSymbolHandle))
		{
			long arrowStart = Convert.ToInt64(style.ArrowStartSymbolHandle, 16);
			HandleEntry arrowStartEntry = new HandleEntry();
			arrowStartEntry.SetCode(5);
			arrowStartEntry.SetIndex(CountSignificantBytes(arrowStart));
			arrowStartEntry.SetHandle(arrowStart);
			GetReferences().Add(arrowStartEntry);
		}
		if (!string.IsNullOrEmpty(style.ArrowEndSymbolHandle))
		{
			long arrowEnd = Convert.ToInt64(style.ArrowEndSymbolHandle, 16);
			HandleEntry arrowEndEntry = new HandleEntry();
			arrowEndEntry.SetCode(5);
			arrowEndEntry.SetIndex(CountSignificantBytes(arrowEnd));
			arrowEndEntry.SetHandle(arrowEnd);
			GetReferences().Add(arrowEndEntry);
		}
		if (!string.IsNullOrEmpty(style.PlaneLTypeHandle))
		{
			long planeLineType = Convert.ToInt64(style.PlaneLTypeHandle, 16);
			HandleEntry planeLineTypeEntry = new HandleEntry();
			planeLineTypeEntry.SetCode(5);
			planeLineTypeEntry.SetIndex(CountSignificantBytes(planeLineType));
			planeLineTypeEntry.SetHandle(planeLineType);
			GetReferences().Add(planeLineTypeEntry);
		}
		if (!string.IsNullOrEmpty(style.BendLTypeHandle))
		{
			long bendLineType = Convert.ToInt64(style.BendLTypeHandle, 16);
			HandleEntry bendLineTypeEntry = new HandleEntry();
			bendLineTypeEntry.SetCode(5);
			bendLineTypeEntry.SetIndex(CountSignificantBytes(bendLineType));
			bendLineTypeEntry.SetHandle(bendLineType);
			GetReferences().Add(bendLineTypeEntry);
		}
		if (!string.IsNullOrEmpty(style.ViewLabelTextStyleHandle))
		{
			long viewLabelTextStyle = Convert.ToInt64(style.ViewLabelTextStyleHandle, 16);
			HandleEntry viewLabelTextStyleEntry = new HandleEntry();
			viewLabelTextStyleEntry.SetCode(5);
			viewLabelTextStyleEntry.SetIndex(CountSignificantBytes(viewLabelTextStyle));
			viewLabelTextStyleEntry.SetHandle(viewLabelTextStyle);
			GetReferences().Add(viewLabelTextStyleEntry);
		}
	}

	protected List<HandleEntry> GetReferences()
	{
		return references;
	}

	protected void SetReferences(List<HandleEntry> collection)
	{
		references = collection;
	}

	protected virtual void OnWriteExtras()
	{
	}

	protected override void OnInitialize()
	{
		// Hands each collected entry, in list order, to the inherited entry writer.
		foreach (HandleEntry item in GetReferences())
		{
			__n93c0563273cdad678246dfe8(item);
		}
	}
}
