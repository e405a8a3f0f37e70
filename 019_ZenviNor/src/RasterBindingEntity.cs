/// <summary>
/// Represents a binary record that keeps the bound raster operation element.
/// </summary>
internal sealed class RasterBindingEntity : RecordBase4
{
	private ElementHolder2 _boundProperty;

	public override void Accept(IDocumentState state)
	{
	}

	public override string GetName()
	{
		return RecordBase4.ToHexString(123);
	}

	/// <summary>
	/// Writes the bound element followed by the record marker.
	/// </summary>
	/// <param name="writer">The binary writer.</param>
	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		// The bound element is written before the marker byte, and a reader has to expect that
		// order.
		RecordBase4.WriteObject(_boundProperty, writer);
		writer.WriteByte(123);
	}

	protected internal override void WriteValue(ElementHolder2 element)
	{
		// Only a ROP3 payload is kept; any other element leaves the previously bound value
		// unchanged.
		if (element.GetPayload() == PrintCommand.ROP3)
		{
			_boundProperty = element;
		}
	}

	public ElementHolder2 GetBoundProperty()
	{
		return _boundProperty;
	}

	public void SetBoundProperty(ElementHolder2 newVal)
	{
		_boundProperty = newVal;
	}
}
