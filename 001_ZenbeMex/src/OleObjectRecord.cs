/// <summary>
/// Holds an OLE object's program id, source file name, source item, a path string, an auto-update
/// flag and a payload record. It is built either from an OleFormat or by reading a stream. From an
/// OleFormat, the payload is an sga when there is no native data and a vuw over the bytes
/// otherwise, and the path stays null. Reading takes the three names from the header, then the
/// path, skips one Int32, and reads an update word in which only 0 means automatic. WriteContent
/// mirrors that order: a header tagged qor.abvu, the path, a zero Int32, then 0 for automatic or 2
/// otherwise, then the payload body.
/// </summary>
internal sealed class OleObjectRecord : koh
{
    internal OleObjectRecord(ZenbeMex.Drawing.OleFormat ole, byte[] nativeData)
    {
        cjtj = ole.ProgId;
        m_fileName = ole.SourceFullName;
        m_item = ole.SourceItem;
        m_updateAuto = ole.AutoUpdate;
        BinaryRecordBase native;
        if (nativeData == null)
            native = new sga();
        else
            native = new vuw(nativeData);
        m_native = native;
    }

    internal OleObjectRecord(hdh linkedObjectHeader, System.IO.BinaryReader reader)
    {
        cjtj = linkedObjectHeader.bqdj();
        m_fileName = linkedObjectHeader.bqdk();
        m_item = linkedObjectHeader.bqdl();
        m_path = CheckStateConverter.cmjc(reader);
        reader.ReadInt32();
        int update = reader.ReadInt32();
        m_updateAuto = update == 0;
        m_native = BinaryRecordBase.ReadRecord(reader);
    }

    internal override void WriteContent(System.IO.BinaryWriter writer)
    {
        hdh linkedObjectHeader = new hdh(qor.abvu, cjtj, m_fileName, m_item);
        linkedObjectHeader.bqdi(writer);
        CheckStateConverter.cmjd(writer, m_path);
        writer.Write(0);
        writer.Write(m_updateAuto ? 0 : 2);
        m_native.WriteBody(writer);
    }

    internal override qor GetRecordType()
    {
        return qor.abvu;
    }

    internal string GetSourcePath()
    {
        return m_fileName;
    }

    internal string GetSourceItem()
    {
        return m_item;
    }

    internal string GetLabel()
    {
        return m_path;
    }

    internal bool GetAutoUpdate()
    {
        return m_updateAuto;
    }

    internal BinaryRecordBase GetPayload()
    {
        return m_native;
    }

    private readonly string m_fileName;
    private readonly string m_item;
    private readonly string m_path;
    private readonly bool m_updateAuto;

    private readonly BinaryRecordBase m_native;
}
