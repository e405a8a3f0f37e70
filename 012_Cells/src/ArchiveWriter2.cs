/*
 * Writes streams as entries through an ArchiveWriter set to CompressionLevel.None. AddEntry passes
 * the file name to assb and the current time to abty, copies the data, and then calls Flush and
 * assf.
 */
using System;
using System.IO;

internal sealed class ArchiveWriter2
{
    private readonly ArchiveWriter writer;

    internal ArchiveWriter2(Stream output)
    {
      this.writer = new ArchiveWriter(output);
      this.writer.asru(CompressionLevel.None);
    }

    internal void AddEntry(string filename, Stream stream)
    {
      byte[] buffer = new byte[1024];
      this.writer.assb(filename).abty(DateTime.Now);
      int num;
      do
      {
        // Every Read result is passed to Write, including the final 0 that ends the loop.
        num = stream.Read(buffer, 0, buffer.Length);
        this.writer.Write(buffer, 0, num);
      }
      while (num > 0);
      this.writer.Flush();
      this.writer.assf();
    }

    public void FlushAll()
    {
      this.writer.Flush();
      this.writer.asse();
    }

    public void WriteByte(int value) => this.writer.asro((ByteValue2) value);
}
