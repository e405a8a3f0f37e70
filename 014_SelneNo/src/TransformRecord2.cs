/// <summary>
/// Defines the <see cref="TransformRecord2" />
/// </summary>
internal sealed class TransformRecord2 : ObjectRecord
{
	/// <summary>
	/// Starts as nine zeros, so GetMatrix returns a nine-item array even before any record is
	/// processed.
	/// </summary>
	float[] matrix = new float[9];

	public TransformRecord2()
	{
	}

    /// <summary>
    /// ResetState rejects any box type other than Sf32 before the offset and the nine fixed-point
    /// values are read.
    /// </summary>
    public override void ProcessRecord(BigEndianReader3 buffer)
    {
        this.source = (BoxType3)buffer.ReadUInt32();
        this.ResetState();
        this.offset = buffer.ReadUInt32();
        this.matrix = buffer.ReadFixedPoint(9);
    }

    protected override void ResetState()
    {
        TransformRecord2 self = this;
        if (self.source != BoxType3.Sf32)
        {
            throw new InvalidBoxException();
        }
    }

    /// <summary>
    /// Returns the field's own array, so changes a caller makes also alter this record.
    /// </summary>
    public float[] GetMatrix()
    {
        TransformRecord2 self = this;

        float[] result = self.matrix;
        return result;
    }
}
