using System.IO;

internal sealed class EntityBlobWriter
{
    /// <summary>
    /// Serializes each run of the table into its own chunk, then wraps all chunks in one section
    /// starting at offset 0.
    /// </summary>
    public byte[] SerializeEntities(PrecinctRecord header, RunLengthTable2 table)
    {
        byte[] array = default(byte[]);
        int index;
        // The chunk writer takes the table flags once; every chunk below is written under the same
        // flags.
        ChunkedStreamWriter chunkWriter = new ChunkedStreamWriter(table.GetFlags());
        index = 0;
        // One chunk per table entry, in table order; with a count of zero the section holds no
        // chunks.
        while (index < table.GetCount())
        {
            int start = default(int);
            int end = default(int);
            // The start and end bounds of run index limit the buffer slice that the writer below
            // sees.
            table.FindRunBounds(index, out start, out end);
            RecordStreamWriter writer = new RecordStreamWriter();
            // Writer and dispatcher are created fresh for each run so that no output from an
            // earlier run leaks into the next chunk.
            RecordDispatcher dispatcher = new RecordDispatcher(writer, new RenderSettings3(), true);
            dispatcher.SetCurrentHeader(header);
            writer.SetOwner(dispatcher);
            // Setting the root writes the run's records through the dispatcher into its memory
            // stream.
            writer.SetRoot(new SegmentedBuffer(table.GetData(), start, end));
            dispatcher.GetMemoryStream().Seek(0L, SeekOrigin.Begin);
            // MemoryStream.ToArray still works after Close, so the stream is closed first and its
            // bytes are copied out afterwards.
            dispatcher.GetMemoryStream().Close();
            chunkWriter.WriteChunk(dispatcher.GetMemoryStream().ToArray());
            index++;
        }
        using MemoryStream memoryStream = new MemoryStream();
        SectionWriter4 sectionWriter = new SectionWriter4(new BinaryStreamWriter3(memoryStream));
        sectionWriter.WriteSection(chunkWriter.Finish(), 0L);
        // Closed before ToArray, which still returns the full contents.
        memoryStream.Close();
        array = memoryStream.ToArray();
        return array;
    }
}
