/// <summary>
/// Reads and writes an EMF+ save record whose body is one Int32 stack index. Read wraps the
/// incoming record in an EmfPlusSave, reads the index and returns the typed record through the ref
/// parameter. InitializeWrite writes that same index back.
/// </summary>
internal sealed class EmfPlusSaveCodec : EmfPlusRecordSerializer
{
	public EmfPlusSaveCodec(){}
	public override bool Read(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord a, System.IO.BinaryReader b, EmfPlusObjectState c)
	{
		SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSave g = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSave(a);
		g.StackIndex = b.ReadInt32();
		a = g;
		return true;
	}

	public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord a, System.IO.BinaryWriter b, RecordWriteContext c)
	{
		SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSave g = a as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSave;
		b.Write(g.StackIndex);
	}
}
