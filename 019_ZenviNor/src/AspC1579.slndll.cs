/*
 * Handles an attribute entity in both directions. HasExtendedData runs the load hooks and then
 * ReadAttribFields. HasExtraData mirrors this with the write hooks and WriteAttribFields. The
 * hooks are empty here so subclasses can add fields around the shared ones. ReadExtraData takes
 * the text style name from the references.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class AttribEntityHandler : CadEntityHandler2
{
	protected CadAttrib attribEntity;

	public AttribEntityHandler(CadAttrib attrib, AcDbObjectType objectType, DimensionData data)
		: base(attrib, objectType, data)
	{
		attribEntity = attrib;
	}

	public CadAttrib GetAttribEntity()
	{
		return attribEntity;
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		// Only code-5 references are checked. A handle that is not a TextStyleRecord2 is skipped,
		// and the loop stops at the first one that is.
		foreach (HandleEntry item in GetReferences())
		{
			if (item.GetCode() != 5)
			{
				continue;
			}
			TextStyleRecord2 styleRecord = entities.FindByHandle(item.GetHandle()) as TextStyleRecord2;
			if (styleRecord != null)
			{
				GetAttribEntity().StyleType = styleRecord.GetStyle().StyleName;
				// MultiText gets the style name only when it exists.
				if (GetAttribEntity().MultiText != null)
				{
					GetAttribEntity().MultiText.TextStyleName = styleRecord.GetStyle().StyleName;
				}
				break;
			}
		}
	}

	public override bool HasExtendedData()
	{
		OnLoadStart();
		OnLoadBody();
		OnLoadFields();
		ReadAttribFields();
		// Both the read and write entry points always return true.
		return true;
	}

	protected override bool HasExtraData(BitWriter5 writer)
	{
		OnWriteStart();
		OnWriteBody();
		OnWriteFields();
		WriteAttribFields(writer);
		return true;
	}

	protected virtual void ReadAttribFields()
	{
		GetAttribEntity().DefinitionTagString = ReadText();
		// The short is discarded. The writer puts 0 in its place so that both layouts stay the
		// same size.
		ReadShort();
		GetAttribEntity().AttributeFlags = ReadByteValue();
		OnLoadEnd();
	}

	protected virtual void OnLoadStart()
	{
	}

	protected virtual void OnLoadBody()
	{
	}

	protected virtual void OnLoadFields()
	{
	}

	protected virtual void OnLoadEnd()
	{
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	protected virtual void WriteAttribFields(BitWriter5 writer)
	{
		WriteText(GetAttribEntity().DefinitionTagString);
		reader.WriteSmallInt(0);
		reader.WriteByte((byte)GetAttribEntity().AttributeFlags);
		OnWriteEnd();
	}

	protected virtual void OnWriteStart()
	{
	}

	protected virtual void OnWriteBody()
	{
	}

	protected virtual void OnWriteFields()
	{
	}

	protected virtual void OnWriteEnd()
	{
	}

	internal override void WriteText(string text)
	{
		WriteLabel(text);
	}

	public override void ReadInsertObject(CadInsertObject insertObject)
	{
		// The attribute becomes a child of the insert, and this handler is then disabled.
		insertObject.ChildObjects.Add((CadEntityBase)GetAttribEntity());
		SetEnabled(false);
	}
}
