/*
 * Fills multiline-style, section-view-style, table-style, visual-style, cell-style, xrecord and
 * dictionary objects from a stream of attribute/value pairs read through OwnerLink. Each Visit
 * method starts on the current pair in EntityCodeValue. A method that reads ahead past what it
 * uses stores the first unused pair in pendingCodeValue rather than dropping it. Nested cell-style
 * parts are read by recursive Accept calls: the cell style holds a table format, which holds a
 * content format, a margin and grid formats. Each of these parts consumes pairs until a Cad309
 * pair ends it. Several handlers act only under a block name taken from a resource string, and
 * they skip Cad100 markers.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed partial class CadEntityReader3 : CadObjectVisitor
{
	public override void Visit(CadMLineStyleObject obj)
	{
		// Only a Cad071 pair starts the element list. Each element is a Cad049 offset, optionally
		// followed by a Cad062 color and then a Cad006 linetype, in that order. For 49, 62, 6, 49,
		// 6, X two elements are added, the second with no color, and X is kept in
		// pendingCodeValue.
		if (GetCurrentBlockName() == ResourceStrings2.GetString(-923312533)
			&& EntityCodeValue.Attribute != CadEntityAttribute.Cad100
			&& EntityCodeValue.Attribute == CadEntityAttribute.Cad071)
		{
			EntityCodeValue = OwnerLink.ReadNextValue();
			while (EntityCodeValue.Attribute == CadEntityAttribute.Cad049)
			{
				CadMLineStyleElement element = new CadMLineStyleElement();
				element.ElementOffset = EntityCodeValue.GetDoubleValue();
				EntityCodeValue = OwnerLink.ReadNextValue();
				if (EntityCodeValue.Attribute == CadEntityAttribute.Cad062)
				{
					element.ElementColor = EntityCodeValue.GetShortValue();
					EntityCodeValue = OwnerLink.ReadNextValue();
				}

				if (EntityCodeValue.Attribute == CadEntityAttribute.Cad006)
				{
					element.ElementLinetype = EntityCodeValue.GetStringValue();
					EntityCodeValue = OwnerLink.ReadNextValue();
				}

				obj.MLineStyleElements.Add(element);
			}

			pendingCodeValue = EntityCodeValue;
		}
	}

	public override void Visit(CadSectionViewStyle obj)
	{
		if (GetCurrentBlockName() == ResourceStrings2.GetString(-923316123))
		{
			if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
			{
				// The pair returned by ReadValues is stored as pending instead of being discarded.
				pendingCodeValue = obj.ReadValues(EntityCodeValue, OwnerLink);
			}
		}
	}

	public override void Visit(CadTableStyle obj)
	{
		if (GetCurrentBlockName() == ResourceStrings2.GetString(-923315776))
		{
			if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
			{
				CadEntityAttribute attribute = EntityCodeValue.Attribute;
				// Each consecutive Cad007 pair opens one cell. ReadCell reads that cell's pairs
				// and returns the next pair, which decides whether another cell follows.
				if (attribute == CadEntityAttribute.Cad007)
				{
					while (EntityCodeValue.Attribute == CadEntityAttribute.Cad007)
					{
						CadTableStyleCell cell = new CadTableStyleCell();
						EntityCodeValue = cell.ReadCell(EntityCodeValue, OwnerLink);
						obj.TableStyleCellList.Add(cell);
					}

					pendingCodeValue = EntityCodeValue;
				}
				else if (attribute == CadEntityAttribute.Cad280 && obj.Description == null)
				{
					obj.VersionNumber = EntityCodeValue.GetShortValue();
				}
			}
		}
	}

	public override void Visit(CadVisualStyle obj)
	{
		if (GetCurrentBlockName() == ResourceStrings2.GetString(-923315831))
		{
			if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
			{
				// Every pair other than a Cad100 marker becomes a parameter built for its
				// attribute and is stored with that attribute as its key.
				CadParameter parameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);

				parameter.Init(EntityCodeValue);

				obj.VisualStyleParameters.Add(new KeyValuePair<CadEntityAttribute, CadParameter>(EntityCodeValue.Attribute, parameter));
			}
		}
	}

	public override void VisitCellStyleMap(CadCellStyleMap obj)
	{
		// A Cad300 pair whose value is CELLSTYLE opens a cell style. The next pair is read first,
		// so VisitCellStyle begins on the style's body rather than on this header.
		if (EntityCodeValue.Attribute == CadEntityAttribute.Cad300 && EntityCodeValue.Value == CadObjectTypeName.CELLSTYLE.ToString())
		{
			CadCellStyle cellStyle = new CadCellStyle();
			EntityCodeValue = OwnerLink.ReadNextValue();
			cellStyle.Accept(this);
			obj.CellStyles.Add(cellStyle);
		}
	}

	public override void VisitCellStyle(CadCellStyle obj)
	{
		// After a nested table format returns, EntityCodeValue is that format's own Cad309. The
		// read at the end of this loop steps past it, so the outer loop continues instead of
		// ending early.
		while (EntityCodeValue.Attribute != CadEntityAttribute.Cad309)
		{
			if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001
				&& EntityCodeValue.Value.StartsWith(CadObjectTypeName.TABLEFORMAT.ToString()))
			{
				obj.TableFormat = new CadTableFormat();
				EntityCodeValue = OwnerLink.ReadNextValue();
				obj.TableFormat.Accept(this);
			}
			else
			{
				ApplyAttribute(obj, EntityCodeValue.Attribute);
			}

			EntityCodeValue = OwnerLink.ReadNextValue();
		}
	}

	public override void VisitTableFormat(CadTableFormat obj)
	{
		this.CurrentSubclassMarker = string.Empty;

		while (EntityCodeValue.Attribute != CadEntityAttribute.Cad309)
		{
			if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001
				&& EntityCodeValue.Value.StartsWith(CadObjectTypeName.TABLEFORMAT.ToString()))
			{
				// The TABLEFORMAT header is skipped with continue because the next pair has
				// already been read here. Falling through to the read at the bottom would skip one
				// pair too many.
				EntityCodeValue = OwnerLink.ReadNextValue();
				continue;
			}
			else if (EntityCodeValue.Attribute == CadEntityAttribute.Cad300
				&& EntityCodeValue.Value.StartsWith(CadObjectTypeName.CONTENTFORMAT.ToString()))
			{
				obj.ContentFormat = new CadContentFormat();
				EntityCodeValue = OwnerLink.ReadNextValue();
				obj.ContentFormat.Accept(this);
			}
			else if (EntityCodeValue.Attribute == CadEntityAttribute.Cad301
				&& EntityCodeValue.Value.StartsWith(CadObjectTypeName.MARGIN.ToString()))
			{
				obj.CellMargin = new CadCellMargin();
				EntityCodeValue = OwnerLink.ReadNextValue();
				obj.CellMargin.Accept(this);
			}
			else if (EntityCodeValue.Attribute == CadEntityAttribute.Cad302
				&& EntityCodeValue.Value.StartsWith(CadObjectTypeName.GRIDFORMAT.ToString()))
			{
				CadGridFormat gridFormat = new CadGridFormat();
				EntityCodeValue = OwnerLink.ReadNextValue();
				gridFormat.Accept(this);
				obj.GridFormats.Add(gridFormat);
			}
			else
			{
				ApplyAttribute(obj, EntityCodeValue.Attribute);
			}

			// Content formats, margins and grid formats each stop on their own Cad309, and this
			// read moves past that pair.
			EntityCodeValue = OwnerLink.ReadNextValue();
		}
	}

	public override void VisitContentFormat(CadContentFormat obj)
	{
		while (EntityCodeValue.Attribute != CadEntityAttribute.Cad309)
		{
			// Each branch reads exactly one next pair, so the CONTENTFORMAT header is skipped and
			// every other pair is applied once.
			if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001
				&& EntityCodeValue.Value.StartsWith(CadObjectTypeName.CONTENTFORMAT.ToString()))
			{
				EntityCodeValue = OwnerLink.ReadNextValue();
			}
			else
			{
				ApplyAttribute(obj, EntityCodeValue.Attribute);
				EntityCodeValue = OwnerLink.ReadNextValue();
			}
		}
	}

	public override void VisitCellMargin(CadCellMargin obj)
	{
		while (EntityCodeValue.Attribute != CadEntityAttribute.Cad309)
		{
			if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001
				&& EntityCodeValue.Value.StartsWith(CadObjectTypeName.CELLMARGIN.ToString()))
			{
				EntityCodeValue = OwnerLink.ReadNextValue();
			}
			else
			{
				// Only Cad040 values are kept, in the order they appear; other pairs inside the
				// margin are dropped.
				if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040)
				{
					obj.CellMarginValues.Add(EntityCodeValue);
				}

				EntityCodeValue = OwnerLink.ReadNextValue();
			}
		}
	}

	public override void VisitGridFormat(CadGridFormat obj)
	{
		while (EntityCodeValue.Attribute != CadEntityAttribute.Cad309)
		{
			if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001
				&& EntityCodeValue.Value.StartsWith(CadObjectTypeName.GRIDFORMAT.ToString()))
			{
				EntityCodeValue = OwnerLink.ReadNextValue();
			}
			else
			{
				ApplyAttribute(obj, EntityCodeValue.Attribute);
				EntityCodeValue = OwnerLink.ReadNextValue();
			}
		}
	}

	public override void Visit(CadAcidBlockReferenceEntity obj)
	{
		CadEntityAttribute attribute = EntityCodeValue.Attribute;
		// Only Cad002, Cad010, Cad020 and Cad030 pairs are collected.
		if (attribute == CadEntityAttribute.Cad002 || attribute == CadEntityAttribute.Cad010 || attribute == CadEntityAttribute.Cad020 || attribute == CadEntityAttribute.Cad030)
		{
			obj.CadCodeValues.Add(EntityCodeValue);
		}

		System.Console.WriteLine();
	}

	/// <summary>
	/// Consumes a run of Cad001 and Cad003 pairs into the object and returns the first pair outside
	/// the run. If codeValue is neither attribute, it is returned unchanged and nothing is read.
	/// </summary>
	private CadCodeValue ReadProprietaryData(CadObjectWithAcisData acadAsm, CadCodeValue codeValue)
	{
		while (codeValue.Attribute == CadEntityAttribute.Cad001 || codeValue.Attribute == CadEntityAttribute.Cad003)
		{
			acadAsm.InitProprietaryData(codeValue.Attribute, codeValue.Value);
			codeValue = OwnerLink.ReadNextValue();
		}

		return codeValue;
	}

	private void ReadXrecordFlags(CadXrecordObject obj)
	{
		// Up to three consecutive Cad070 values fill MTextFlag, IsReallyLockedFlag and the
		// secondary count, in that order, and the first other pair becomes pending. With a single
		// Cad070, only MTextFlag is set.
		CadEntityAttribute attribute = EntityCodeValue.Attribute;

		if (attribute == CadEntityAttribute.Cad070)
		{
			obj.MTextFlag = EntityCodeValue.GetShortValue();
			EntityCodeValue = OwnerLink.ReadNextValue();

			if (CadEntityAttribute.Cad070 == EntityCodeValue.Attribute)
			{
				obj.IsReallyLockedFlag = EntityCodeValue.GetShortValue();
				EntityCodeValue = OwnerLink.ReadNextValue();
			}

			if (CadEntityAttribute.Cad070 == EntityCodeValue.Attribute)
			{
				obj.SecondaryAttributesOrAttributeDefinitionsNumber = EntityCodeValue.GetShortValue();
				EntityCodeValue = OwnerLink.ReadNextValue();
			}

			pendingCodeValue = EntityCodeValue;
		}
		else if (attribute == CadEntityAttribute.Cad340)
		{
			// A Cad340 pair adds its value as a hard pointer id without reading ahead.
			obj.HardPointerIds.Add(EntityCodeValue.Value);
		}
	}

	/// <summary>
	/// Reads the MText with a separate CadEntityReader that shares OwnerLink, taking the binary or
	/// text path according to isBinaryReader. The pair that reader stopped on becomes pending, so
	/// this reader resumes from it.
	/// </summary>
	private CadMText ReadMText()
	{
		CadMText mtext = new CadMText();
		CadEntityReader reader = new CadEntityReader(this.OwnerLink, string.Empty, CadEntityAttribute.Cad000);
		if (this.isBinaryReader)
		{
			mtext.AcceptBinary(reader);
		}
		else
		{
			mtext.Accept(reader);
		}

		this.pendingCodeValue = reader.GetCodeValue();
		return mtext;
	}

	/// <summary>
	/// Under the matching block name, Cad003 pairs add entry names, and Cad350 or Cad360 pairs add
	/// owner handles tagged with their attribute. The two lists are filled independently of each
	/// other.
	/// </summary>
	private void ReadDictionaryEntries(CadDictionaryBase dictionary)
	{
		if (GetCurrentBlockName() == ResourceStrings2.GetString(-923314067))
		{
			if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
			{
				if (EntityCodeValue.Attribute == CadEntityAttribute.Cad003)
				{
					dictionary.EntryNames.Add(EntityCodeValue.GetStringValue());
				}

				if (EntityCodeValue.Attribute == CadEntityAttribute.Cad350 || EntityCodeValue.Attribute == CadEntityAttribute.Cad360)
				{
					dictionary.EntrySoftOwners.Add(
							new KeyValuePair<CadEntityAttribute, string>(
								EntityCodeValue.Attribute,
								EntityCodeValue.GetStringValue()));
				}
			}
		}
	}
}
