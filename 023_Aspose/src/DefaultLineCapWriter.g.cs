using System.IO;

internal sealed class DefaultLineCapWriter : RecordWriterBase
{
    public DefaultLineCapWriter()
    {
    }

    internal override void WriteRecord(Record3 record, BinaryWriter writer)
    {
        QUE jUE = (QUE)(object)record;
        hUY jYp = new hUY();
        CompositeWriter2 jYp1 = new CompositeWriter2(jUE.d());
        writer.Write((uint)jUE.d());
        writer.Write((uint)jUE.jld());
        writer.Write(jUE.jle());
        writer.Write(jUE.jlf());
        writer.Write(jUE.v());
        writer.Write((uint)(int)jUE.jlg());
        writer.Write(jUE.jlj());
        writer.Write(jUE.c());
        jYp.vUYiFd(jUE.jlh(), writer);
        jYp.vUYiFd(jUE.jlk(), writer);
        jYp1.WriteSelected(jUE.jli(), writer);
    }
}
