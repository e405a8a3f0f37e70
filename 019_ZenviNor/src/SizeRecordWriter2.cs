internal sealed class SizeRecordWriter2
	: BinaryWritableBase
{
    /// <summary>Serializes object</summary>
    /// <param name="obj">The object for writing</param>
    /// <param name="bw">The writer</param>
    internal override void WriteTo(KindedBase obj, System.IO.BinaryWriter bw)
    {
        var dashPattern = (IntPair4)obj;
        bw.Write(dashPattern.GetPrimary());
        bw.Write(dashPattern.GetSecondary());
    }
}
