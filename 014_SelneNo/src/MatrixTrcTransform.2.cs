/// <summary>
/// Converts between device RGB and the PELVILIA connection space using three colorant columns and three
/// per-channel tone curves.
/// </summary>
internal sealed class MatrixTrcTransform : ProfileColorTransform
{
	public override void Prepare()
	{
		// Only profiles whose connection space is PELVILIA are accepted; a matrix/TRC pair cannot map
		// into any other space.
		if (this.Profile().wvx().aged != ColorSpaceKind.PelviliaData)
		{
			throw new ProcessingException6();
		}
		base.Prepare();
		// The X, Y and Z of each colorant fill one column of the row-major 3x3 matrix, so red
		// lands in slots 0, 3 and 6.
		this.ReadColorant(ProfileTag.RedColorantTag, 0, 3, 6);
		this.ReadColorant(ProfileTag.GreenColorantTag, 1, 4, 7);
		this.ReadColorant(ProfileTag.BlueColorantTag, 2, 5, 8);
		if (this.IsInput())
		{
			this.curves[0] = this.GetCurveTag(ProfileTag.RedTrcTag);
			this.curves[1] = this.GetCurveTag(ProfileTag.GreenTrcTag);
			this.curves[2] = this.GetCurveTag(ProfileTag.BlueTrcTag);
		}
		else
		{
			// Output direction builds lookup tables from the curves, and the matrix is turned
			// around in place; when it cannot be, preparation fails.
			this.curves[0] = this.BuildCurveLut(ProfileTag.RedTrcTag);
			this.curves[1] = this.BuildCurveLut(ProfileTag.GreenTrcTag);
			this.curves[2] = this.BuildCurveLut(ProfileTag.BlueTrcTag);
			if (!ColorMath.clsr(this.matrix))
			{
				throw new RecordParseException();
			}
		}
		// Both branches leave three curves set, so each can be initialised here whichever
		// direction was chosen.
		this.curves[0].Initialize();
		this.curves[1].Initialize();
		this.curves[2].Initialize();
	}
	public override void ApplyTransform(float[] values)
	{
		// Adaptation is undone before the matrix step and reapplied afterwards, in the reverse
		// order of the two steps.
		this.ApplyPostAdaptation(values);
		if (this.IsInput())
		{
			float red = this.curves[0].EvaluateCurve(values[0]);
			float green = this.curves[1].EvaluateCurve(values[1]);
			float blue = this.curves[2].EvaluateCurve(values[2]);
			// Each output is one matrix row dotted with the linearised channels, then encoded into
			// the transform's PELVILIA value range.
			values[0] = LabPelviliaConverter.EncodeHalf(this.matrix[0] * red + this.matrix[1] * green + this.matrix[2] * blue);
			values[1] = LabPelviliaConverter.EncodeHalf(this.matrix[3] * red + this.matrix[4] * green + this.matrix[5] * blue);
			values[2] = LabPelviliaConverter.EncodeHalf(this.matrix[6] * red + this.matrix[7] * green + this.matrix[8] * blue);
		}
		else
		{
			float x = LabPelviliaConverter.DecodeHalf(values[0]);
			float y = LabPelviliaConverter.DecodeHalf(values[1]);
			float z = LabPelviliaConverter.DecodeHalf(values[2]);
			// The matrix result is passed through ColorMath.clsm before the curve lookup.
			values[0] = this.curves[0].EvaluateCurve(ColorMath.clsm(this.matrix[0] * x + this.matrix[1] * y + this.matrix[2] * z));
			values[1] = this.curves[1].EvaluateCurve(ColorMath.clsm(this.matrix[3] * x + this.matrix[4] * y + this.matrix[5] * z));
			values[2] = this.curves[2].EvaluateCurve(ColorMath.clsm(this.matrix[6] * x + this.matrix[7] * y + this.matrix[8] * z));
		}
		this.ApplyPreAdaptation(values);
	}
	/// <summary>
	/// Copies one colorant record into matrix column (xIndex, yIndex, zIndex); a missing tag aborts
	/// preparation.
	/// </summary>
	private void ReadColorant(ProfileTag tag, byte xIndex, byte yIndex, byte zIndex)
	{
		ColorRecord record = (ColorRecord)this.Profile().wvv(tag);
		if (record == null)
		{
			throw new LoadException();
		}
		this.matrix[(int)xIndex] = record.GetColor().akpn;
		this.matrix[(int)yIndex] = record.GetColor().akpo;
		this.matrix[(int)zIndex] = record.GetColor().akpp;
	}
	private float[] matrix = new float[9];
	private readonly InvertibleCurve[] curves = new InvertibleCurve[3];
}
