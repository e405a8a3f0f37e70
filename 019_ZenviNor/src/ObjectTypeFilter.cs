/// <summary>
/// Stores up to four ElementHolder2 values, which WriteValue routes by each holder's payload
/// command (text, vector, raster or all object types), and a later holder with the same payload
/// replaces an earlier one. Accept uses only the first non-null holder in the order text, vector,
/// raster, all, and reads its integer as a BindingMode for the current record in the IRecordBuffer
/// state. The all-types holder sets that mode on the text, vector and raster options alike, but
/// only when the other three holders are null. WriteMarker writes the four holders in that same
/// order, followed by the byte 148, which GetName returns as hex.
/// </summary>
internal sealed class ObjectTypeFilter : RecordBase4
{
	private ElementHolder2 textObjects;

	private ElementHolder2 vectorObjects;

	private ElementHolder2 rasterObjects;

	private ElementHolder2 allObjects;

	public override void Accept(IDocumentState state)
	{
		IRecordBuffer buffer = (IRecordBuffer)state;
		BindingMode mode;
		if (textObjects != null)
		{
			int textMode = RecordBase4.GetInt(textObjects);
			buffer.GetCurrent().GetTextOptions().SetBindingMode((BindingMode)textMode);
		}
		else if (vectorObjects != null)
		{
			int vectorMode = RecordBase4.GetInt(vectorObjects);
			buffer.GetCurrent().GetVectorOptions().SetBindingMode((BindingMode)vectorMode);
		}
		else if (rasterObjects != null)
		{
			int rasterMode = RecordBase4.GetInt(rasterObjects);
			buffer.GetCurrent().GetRasterOptions().SetBindingMode((BindingMode)rasterMode);
		}
		else if (allObjects != null)
		{
			mode = (BindingMode)RecordBase4.GetInt(allObjects);
			buffer.GetCurrent().GetTextOptions().SetBindingMode(mode);
			buffer.GetCurrent().GetVectorOptions().SetBindingMode(mode);
			buffer.GetCurrent().GetRasterOptions().SetBindingMode(mode);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return RecordBase4.ToHexString(148);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		RecordBase4.WriteObject(textObjects, writer);
		RecordBase4.WriteObject(vectorObjects, writer);
		RecordBase4.WriteObject(rasterObjects, writer);
		RecordBase4.WriteObject(allObjects, writer);
		writer.WriteByte(148);
	}

	protected internal override void WriteValue(ElementHolder2 holder)
	{
		if (holder.GetPayload() == PrintCommand.TextObjects)
		{
			textObjects = holder;
		}
		if (holder.GetPayload() == PrintCommand.VectorObjects)
		{
			vectorObjects = holder;
		}
		if (holder.GetPayload() == PrintCommand.RasterObjects)
		{
			rasterObjects = holder;
		}
		if (holder.GetPayload() == PrintCommand.AllObjectTypes)
		{
			allObjects = holder;
		}
	}

	public ElementHolder2 GetTextObjects()
	{
		return textObjects;
	}

	public void SetTextObjects(ElementHolder2 value)
	{
		textObjects = value;
	}

	public ElementHolder2 GetVectorObjects()
	{
		return vectorObjects;
	}

	public void SetVectorObjects(ElementHolder2 value)
	{
		vectorObjects = value;
	}

	public ElementHolder2 GetRasterObjects()
	{
		return rasterObjects;
	}

	public void SetRasterObjects(ElementHolder2 value)
	{
		rasterObjects = value;
	}

	public ElementHolder2 GetAllObjects()
	{
		return allObjects;
	}

	public void SetAllObjects(ElementHolder2 value)
	{
		allObjects = value;
	}
}
