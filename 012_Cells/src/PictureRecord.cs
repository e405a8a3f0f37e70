/// <summary>
/// Turns a Workbook into a record payload. WriteContent builds an in-memory archive and copies it
/// behind a 16-byte header. WriteTo then emits a 4-byte kind/size header followed by that payload.
/// If the archive would not fit, WriteContent returns without touching the size or payload, and a
/// record of size 0 writes nothing.
/// </summary>
internal sealed class PictureRecord : PayloadRecord
{
    /// <summary>
    /// 初始化 <seealso cref="PictureRecord"/> 类的新实例。
    /// </summary>
    internal PictureRecord()
    {
        SetKind((short)2198);
    }

    /// <summary>
    /// 使用一个 <paramref name="chartId"/> 初始化 <seealso cref="PictureRecord"/> 类的新实例。
    /// </summary>
    /// <param name="chartId">图表 id。</param>
    internal PictureRecord(int chartId)
    {
        SetKind((short)2198);
        SetSize((short)16);
        // Bytes 0 and 1 (150 and 8) read little-endian as 150 + 8×256 = 2198, the same value as
        // the kind. Bytes 12–15 receive chartId in machine byte order, and the rest stay zero.
        payload = new byte[16];
        payload[0] = 150;
        payload[1] = 8;
        System.Array.Copy(
            System.BitConverter.GetBytes(chartId),
            0,
            payload,
            12,
            4);
    }

    /// <summary>
    /// 返回 <seealso cref="MarkupWriter"/>。
    /// </summary>
    /// <param name="elementName">元素名称。</param>
    /// <param name="stream">流。</param>
    private static MarkupWriter CreateMarkupWriter(string elementName, ArchiveWriter stream)
    {
        // The entry is started through assb with elementName, and the current time is passed to
        // abty. The returned UTF-8 markup writer then writes into that same archive stream.
        stream.assb(elementName).abty(System.DateTime.Now);
        MarkupWriter ostream = new MarkupWriter(stream, System.Text.Encoding.UTF8);
        ostream.thg(SavedState.Indented);
        return ostream;
    }

    /// <summary>
    /// 写入包中的各个条目。
    /// </summary>
    /// <param name="sections">包。</param>
    /// <param name="stream">目标流。</param>
    private void WriteEntries(Package sections, ArchiveWriter stream)
    {
        System.Collections.IEnumerator ses = sections.GetEnumerator();

        while (ses.MoveNext())
        {
            PackageEntry section = (PackageEntry)ses.Current;
            // Entries for which abum() is true are skipped. Each other entry is copied into the
            // archive by Compressor.nqy, along with its abue() value.
            if (!section.abum())
                Compressor.nqy(sections, section, stream, section.abue());
        }
    }

    /// <summary>
    ///   渲染单个图表流。
    /// </summary>
    /// <param name="ostream">工作簿。</param>
    /// <param name="chartId">图表 id。</param>
    internal void WriteContent(Workbook ostream, int chartId)
    {
        byte[] buffer = ResourceLoader.byra();
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        ArchiveWriter iostream = new ArchiveWriter(stream);
        MarkupWriter twriter;

        using (System.IO.MemoryStream mempStream = new System.IO.MemoryStream())
        {
            mempStream.Write(buffer, 0, buffer.Length);
            mempStream.Seek(0, System.IO.SeekOrigin.Begin);
            Package sesc = Package.bypn(mempStream);

            this.WriteEntries(sesc, iostream);

            twriter = CreateMarkupWriter(StringPool.Lookup(-188055758), iostream);
            new DocumentPartWriter(ostream).Write(twriter);

            // thk and asse run before the length check, so stream.Length counts everything they
            // add.
            twriter.thk();
            iostream.asse();
        }

        // The payload, including its 16-byte header, must not exceed 8224 bytes. For example, an
        // 8208-byte archive gives exactly 8224 and is kept, while 8209 gives 8225 and the method
        // returns.
        if (stream.Length + 16 > 8224)
        {
            return;
        }

        SetSize((short)(stream.Length + 16));
        // For example, a 500-byte archive gives size 516, with the archive at offsets 16–515.
        payload = new byte[(int)GetSize()];
        payload[0] = 150;
        payload[1] = 8;
        // A chartId of -1 leaves bytes 12–15 zero.
        if (chartId != -1)
            System.Array.Copy(
                System.BitConverter.GetBytes(chartId),
                0,
                payload,
                12,
                4);
        // GetBuffer exposes the stream's whole backing array, which can be longer than the data,
        // so only stream.Length bytes are copied.
        System.Array.Copy(
            stream.GetBuffer(),
            0,
            payload,
            16,
            (int)stream.Length);
    }

    /// <summary>
    /// 写入当前记录数据至指定的 <see cref="ByteSink2"/>。
    /// </summary>
    /// <param name="ostream">目标。</param>
    /// <seealso cref="ByteSink2"/>
    internal void WriteTo(ByteSink2 ostream)
    {
        // A record of size 0 produces no bytes at all, not even the 4-byte header.
        if (GetSize() == 0)
        {
            return;
        }

        byte[] buffer = new byte[4];
        // The first two bytes of each BitConverter result are copied. Kind goes in bytes 0–1 and
        // size in bytes 2–3, in machine byte order.
        System.Array.Copy(System.BitConverter.GetBytes(GetKind()),
            0, buffer, 0, 2);
        System.Array.Copy(System.BitConverter.GetBytes(GetSize()),
            0, buffer, 2, 2);

        ostream.bucc(buffer);
        ostream.bucc(payload);
    }
}
