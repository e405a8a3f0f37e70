/// <summary>
/// Handles an EMF+ reset-world-transform record, which has no body. Read only wraps the incoming
/// record in the typed EmfPlusResetWorldTransform and returns it through the ref parameter, and
/// InitializeWrite writes nothing.
/// </summary>
internal sealed class EmfPlusResetWorldTransformCodec : EmfPlusRecordSerializer
{
	public EmfPlusResetWorldTransformCodec(){}

	public override bool Read(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord a, System.IO.BinaryReader b, EmfPlusObjectState c)
	{
		SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusResetWorldTransform g = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusResetWorldTransform(a);
		a = g;
		return true;
	}

	public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord a, System.IO.BinaryWriter b, RecordWriteContext c)
	{
	}
}
