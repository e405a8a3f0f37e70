/// <summary>
/// Handles the TIFF PREDICTOR tag for the codec held in CurrentCodec, which must be a
/// PredictorState. Every other tag goes to that state's parent codec, or to the base codec when
/// there is no parent. Setting the tag stores the mode, sets field bit 66 and adds DirtyDirect to
/// the flags. WriteOptions prints the predictor only when that bit is set, so a predictor never set
/// by tag is not printed.
/// </summary>
internal sealed class PredictorCodec : BitBuffer
{
	public PredictorCodec()
	{
	}
	public override bool SetOption(ByteSink2 tiff, TagId tag, FieldValue[] values)
	{
		PredictorState state = tiff.CurrentCodec as PredictorState;
		if (tag == TagId.PREDICTOR)
		{
			state.SetPredictor((PredictorMode) (int) values[0].GetValue());
			tiff.SetFieldBit(66);
			tiff.Flags |= TiffFlags.DirtyDirect;
			return true;
		}
		BitBuffer parent = state.GetParentCodec();
		if (parent != null)
		{
			return parent.SetOption(tiff, tag, values);
		}
		return base.SetOption(tiff, tag, values);
	}
	public override FieldValue[] GetOption(ByteSink2 tiff, TagId tag)
	{
		PredictorState state = tiff.CurrentCodec as PredictorState;
		if (tag == TagId.PREDICTOR)
		{
			FieldValue[] result = new FieldValue[1];
			result[0].SetValue(state.GetPredictor());
			return result;
		}
		BitBuffer parent = state.GetParentCodec();
		if (parent != null)
		{
			return parent.GetOption(tiff, tag);
		}
		return base.GetOption(tiff, tag);
	}
	public override void WriteOptions(ByteSink2 tiff, global::System.IO.Stream stream, PrintOptions options)
	{
		PredictorState state = tiff.CurrentCodec as PredictorState;
		if (tiff.IsFieldSet(66))
		{
			ByteSink2.Print(stream, StringTable2.Lookup(-2076468692));
			PredictorMode predictor = state.GetPredictor();
			// Modes other than the three listed print no name, but the line after the switch still
			// prints the mode value.
			switch (predictor)
			{
				case PredictorMode.NONE:
				{
					ByteSink2.Print(stream, StringTable2.Lookup(-2076468656));
					break;
				}
				case PredictorMode.HORIZONTAL:
				{
					ByteSink2.Print(stream, StringTable2.Lookup(-2076468660));
					break;
				}
				case PredictorMode.FLOATINGPOINT:
				{
					ByteSink2.Print(stream, StringTable2.Lookup(-2076468627));
					break;
				}
			}
			ByteSink2.Print(stream, StringTable2.Lookup(-2076468595), new object[]{predictor, predictor});
		}
		// Delegation runs after the predictor output, so the parent's options follow it in the
		// stream.
		BitBuffer parent = state.GetParentCodec();
		if (parent != null)
		{
			parent.WriteOptions(tiff, stream, options);
		}
		else
		{
			base.WriteOptions(tiff, stream, options);
		}
	}
}
