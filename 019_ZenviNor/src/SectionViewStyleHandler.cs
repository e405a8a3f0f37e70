/*
 * Reads a section view style object into a CadSectionViewStyle. ReadBody consumes the common
 * object header and then the style's fields in a fixed order, and ReadTail gathers the trailing
 * object references into the child list. ReadExtraData then resolves those references against the
 * document to fill the owner and handle fields. ReadCommonData adds the style to the object table.
 * ReadBody must run first, because only ReadTail fills the child list.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class SectionViewStyleHandler : DwgObjectReader {
	/// <summary>
	/// The child list starts empty so that ReadTail can append to it.
	/// </summary>
	public SectionViewStyleHandler(CadSectionViewStyle cadSectionViewStyleObj, AcDbObjectType objType, DimensionData cadReader) : base(cadSectionViewStyleObj, objType, cadReader)
	{
		sectionViewStyle = cadSectionViewStyleObj;
		SetChildEntities(new List<HandleEntry>());
	}

	public override void ReadBody()
	{
		CadSectionViewStyle x = sectionViewStyle;
		long h = GetHandle2();
		// Handles are kept as strings, formatted with the same resource pattern that ReadExtraData
		// uses.
		x.ObjectHandle = h.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(sectionViewStyle.XdataContainer);
		GetHelpReader().__na8c07b4a13cb67cb80e58eac();
		sectionViewStyle.Numreactors = ReadInt();
		GetHelpReader().__nafba8b74e603200b51aadd67();
		GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		sectionViewStyle.ModelDocClassVersion = ReadShort();
		sectionViewStyle.Description = ReadText();
		sectionViewStyle.IsModifiedForRecompute = ReadBit();
		// Subclasses may read extra fields here; the base reads nothing, so any override must
		// consume exactly what the stream holds at this point.
		ReadVersionSpecificData();
		sectionViewStyle.ClassVersion = ReadShort();
		sectionViewStyle.Flags = ReadInt();
		sectionViewStyle.IdentifierColor = ReadColorIndex();
		sectionViewStyle.IdentifierHeight = ReadDoubleField();
		sectionViewStyle.IdentifierExcludeCharacters = ReadText();
		sectionViewStyle.ArrowSymbolColor = ReadColorIndex();
		sectionViewStyle.ArrowSymbolSize = ReadDoubleField();
		sectionViewStyle.ArrowSymbolExtensionLength = ReadDoubleField();
		sectionViewStyle.CuttingPlaneLineWeight = ReadShort();
		sectionViewStyle.CuttingPlaneColor = ReadColorIndex();
		sectionViewStyle.BendLineWeight = ReadShort();
		sectionViewStyle.BendLineColor = ReadColorIndex();
		sectionViewStyle.BendLineLength = ReadDoubleField();
		sectionViewStyle.EndLineLength = ReadDoubleField();
		sectionViewStyle.ViewLabelTextColor = ReadColorIndex();
		sectionViewStyle.ViewLabelTextHeight = ReadDoubleField();
		sectionViewStyle.ViewLabelAttachment = ReadInt();
		sectionViewStyle.ViewLabelOffset = ReadDoubleField();
		sectionViewStyle.ViewLabelAlignment = ReadInt();
		sectionViewStyle.ViewLabelPattern = ReadText();
		sectionViewStyle.HatchColor = ReadColorIndex();
		sectionViewStyle.HatchBackgroundColor = ReadColorIndex();
		sectionViewStyle.HatchScale = ReadDoubleField();
		sectionViewStyle.HatchTransparency = ReadInt();
		sectionViewStyle.HatchPattern = ReadText();
		// These two bits are read and discarded to keep the following fields aligned.
		ReadBit();
		ReadBit();
		sectionViewStyle.IdentifierPosition = ReadShort();
		sectionViewStyle.IdentifierOffset = ReadDoubleField();
		sectionViewStyle.ArrowPosition = ReadShort();
		sectionViewStyle.EndLineOvershoot = ReadDoubleField();
		// A count of zero or less adds no angles; otherwise angles are appended in stream order.
		int blockCount = ReadInt();
		for (int i = 0; i < blockCount; i++)
		{
			sectionViewStyle.HatchAngels.Add(ReadDoubleField());
		}
		ReadTail();
	}

	public override void ReadExtraData(EntityCollection document)
	{
		foreach (HandleEntry entry in GetChildEntities())
		{
			// With code 4, each entry that resolves overwrites SoftOwner, so the last one wins;
			// handles that do not resolve are skipped.
			if (entry.GetCode() == 4)
			{
				DwgObjectReader owner = document.FindByHandle(entry.GetHandle());
				if (owner != null)
				{
					sectionViewStyle.SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
				}
			}
			if (entry.GetCode() == 3)
			{
				CadDictionaryObject dictionary = document.FindByHandle(entry.GetHandle()) as CadDictionaryObject;
				if (dictionary != null)
				{
					CadSectionViewStyle x = sectionViewStyle;
					long h = dictionary.GetHandle2();
					x.HardOwner = h.ToString(ResourceStrings2.GetString(-923316904));
				}
			}
			if (entry.GetCode() == 5)
			{
				DwgObjectReader lzb2 = document.FindByHandle(entry.GetHandle());
				// A zero handle is kept as the text of 0 even though it resolves to nothing; a
				// nonzero handle that does not resolve is skipped and fills no slot.
				if (entry.GetHandle() == 0L || lzb2 != null)
				{
					string output3 = entry.GetHandle() == 0L ? entry.GetHandle().ToString(ResourceStrings2.GetString(-923316904)) : lzb2.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
					// Code-5 entries fill the empty handle slots in stream order, so the third one
					// lands in ArrowEndSymbolHandle. The sixth and every later one overwrite
					// ViewLabelTextStyleHandle.
					if (string.IsNullOrEmpty(sectionViewStyle.IdentifierStyleHandle))
					{
						sectionViewStyle.IdentifierStyleHandle = output3;
					}
					else if (string.IsNullOrEmpty(sectionViewStyle.ArrowStartSymbolHandle))
					{
						sectionViewStyle.ArrowStartSymbolHandle = output3;
					}
					else if (string.IsNullOrEmpty(sectionViewStyle.ArrowEndSymbolHandle))
					{
						sectionViewStyle.ArrowEndSymbolHandle = output3;
					}
					else if (string.IsNullOrEmpty(sectionViewStyle.PlaneLTypeHandle))
					{
						sectionViewStyle.PlaneLTypeHandle = output3;
					}
					else if (string.IsNullOrEmpty(sectionViewStyle.BendLTypeHandle))
					{
						sectionViewStyle.BendLTypeHandle = output3;
					}
					else
					{
						sectionViewStyle.ViewLabelTextStyleHandle = output3;
					}
				}
			}
		}
	}

	public override void ReadCommonData(CadDocument2 docExporter)
	{
		docExporter.GetObjectTable().Add(sectionViewStyle);
	}

	protected List<HandleEntry> GetChildEntities()
	{
		return childEntities;
	}

	protected void SetChildEntities(List<HandleEntry> value)
	{
		childEntities = value;
	}

	protected virtual void ReadVersionSpecificData()
	{
	}

	protected override void ReadTail()
	{
		int num = 24;
		// References are read until the position comes within 24 of the value returned by czfd.
		while (GetPosition() < GetStream().czfd() - num)
		{
			GetChildEntities().Add(ReadObjectRef());
		}
	}

	protected CadSectionViewStyle sectionViewStyle;

	private List<HandleEntry> childEntities;
}
