/// <summary>
/// Writes FLOAT attribute data through a VertexQuantizer. Initialize accepts the field only when
/// base setup succeeds, the source component is FLOAT32 and djar reports at least 1, then lets the
/// quantizer compute its range. CopyMappedValues encodes cita into citb and always reports success.
/// </summary>
internal sealed class FloatAttributeFilter : IndexBufferWriter
{
	private VertexQuantizer floatComponent = new VertexQuantizer();

	public override AttributeKind2 GetDataType()
	{
		return AttributeKind2.FLOAT;
	}

	public override bool RequiresFinalize()
	{
		return true;
	}

	public override bool Initialize(EntryListBase builder, int fieldIndex)
	{
		if (!base.Initialize(builder, fieldIndex))
		{
			return false;
		}
		DataAccessor meshComponent = GetContext().GetSource().ehhn(fieldIndex);
		if (meshComponent.caar() != ArrayElementType.FLOAT32)
		{
			return false;
		}
		int num = builder.GetInput().djar(meshComponent);
		if (num < 1)
		{
			return false;
		}
		floatComponent.ComputeRange(meshComponent, num);
		return true;
	}

	public override bool __ncc3959ffed2b07e92b4be843(BitWriter9 writer)
	{
		return floatComponent.WriteData(writer);
	}

	protected override bool CopyMappedValues(int[] src, int index)
	{
		citb = floatComponent.Encode(cita, src, index);
		return true;
	}
}
