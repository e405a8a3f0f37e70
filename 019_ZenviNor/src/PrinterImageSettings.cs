/// <summary>
/// Collects five parameters of one printer image command, each routed by its payload code through
/// WriteValue, and applies them to a document state only when all five are present. WriteMarker
/// writes the five back in a fixed order and closes with the command byte 176, the same code that
/// GetName formats as hex. The setters let each parameter be replaced or cleared on its own.
/// </summary>
internal sealed class PrinterImageSettings : RecordBase4
{
	private ElementHolder2 colorMapping;
	private ElementHolder2 colorDepth;
	private ElementHolder2 sourceWidth;
	private ElementHolder2 sourceHeight;
	private ElementHolder2 destinationSize;

	public override void Accept(IDocumentState headerInstance) {
		// All-or-nothing: if any parameter is missing, the state is left untouched, alignment
		// included.
		if (this.colorMapping != null && this.colorDepth != null && this.sourceWidth != null && this.sourceHeight != null && this.destinationSize != null)
		{
			int depth;
			// The document state must also be an IRecordBuffer, or the cast throws.
			IGraphicsState2 graphicsState = ((IRecordBuffer)headerInstance).GetCurrent();
			int colorMode = RecordBase4.GetInt(this.colorMapping);
			graphicsState.SetKind(ModeConverter3.ToColorMode(colorMode));
			depth = RecordBase4.GetInt(this.colorDepth);
			// Only depths 0 to 2 set the quality. A depth of 3 or -1 leaves the quality unchanged,
			// while the colour mode, sizes and alignment are still applied.
			if (depth >= 0)
			{
				if (depth <= 2)
				{
					graphicsState.SetQuality((aaze)depth);
				}
			}
			int width = RecordBase4.GetInt(this.sourceWidth);
			headerInstance.GetStyle().__n13e307524b89df013c442ff1(width);
			int height = RecordBase4.GetInt(this.sourceHeight);
			headerInstance.GetStyle().__n7ad3cee5585f69aca8decce8(height);
			// The first float of the pair goes to one style setter and the second to another.
			float[] array = RecordBase4.GetFloatPair(this.destinationSize);
			headerInstance.GetStyle().__n21d3343788eb5c3b984491f4(array[0]);
			headerInstance.GetStyle().__nafa8a62cdd841a7b20f007f2(array[1]);
			headerInstance.SetAlignment(0);
			return;
		}
		return;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return RecordBase4.ToHexString(176);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		RecordBase4.WriteObject(this.colorMapping, writer);
		RecordBase4.WriteObject(this.colorDepth, writer);
		RecordBase4.WriteObject(this.sourceWidth, writer);
		RecordBase4.WriteObject(this.sourceHeight, writer);
		RecordBase4.WriteObject(this.destinationSize, writer);
		writer.WriteByte(176);
	}

	/// <summary>
	/// A payload matching none of the five codes is ignored, and a repeated code replaces the
	/// earlier parameter.
	/// </summary>
	protected internal override void WriteValue(ElementHolder2 param)
	{
		if (param.GetPayload() == PrintCommand.ColorMapping)
		{
			this.colorMapping = param;
			return;
		}
		if (param.GetPayload() == PrintCommand.ColorDepth)
		{
			this.colorDepth = param;
			return;
		}
		if (param.GetPayload() == PrintCommand.SourceWidth)
		{
			this.sourceWidth = param;
			return;
		}
		if (param.GetPayload() == PrintCommand.SourceHeight)
		{
			this.sourceHeight = param;
			return;
		}
		if (param.GetPayload() == PrintCommand.DestinationSize)
		{
			this.destinationSize = param;
		}
	}

	public ElementHolder2 GetColorMapping()
	{
		return this.colorMapping;
	}

	public void SetColorMapping(ElementHolder2 value)
	{
		this.colorMapping = value;
	}

	public ElementHolder2 GetColorDepth()
	{
		return this.colorDepth;
	}

	public void SetColorDepth(ElementHolder2 value)
	{
		this.colorDepth = value;
	}

	public ElementHolder2 GetSourceWidth()
	{
		return this.sourceWidth;
	}

	public void SetSourceWidth(ElementHolder2 value)
	{
		this.sourceWidth = value;
	}

	public ElementHolder2 GetSourceHeight()
	{
		return this.sourceHeight;
	}

	public void SetSourceHeight(ElementHolder2 value)
	{
		this.sourceHeight = value;
	}

	public ElementHolder2 GetDestinationSize()
	{
		return this.destinationSize;
	}

	public void SetDestinationSize(ElementHolder2 value)
	{
		this.destinationSize = value;
	}
}
