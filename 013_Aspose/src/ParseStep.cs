/*
 * Reads a document from the first blob of a FontDescriptor into a result that ContentReader
 * builds, and turns failures into Dy exceptions.
 */
using System;
using System.IO;
using Aspose.Drawing.Imaging;

internal sealed class ParseStep : fy
{
  private sy result;
  private SourceRef source;

  public ParseStep()
  {
  }

  public override yy Read(FontDescriptor descriptor)
  {
    try
    {
      // An empty blob list makes this index throw, which the general catch wraps in Dy.
      this.source = descriptor.GetBlobs()[0];
      this.result = new sy(descriptor);
      this.ReadContent();
    }
    catch (EndOfStreamException ex)
    {
      // Only in Lenient mode is a truncated stream tolerated, returning whatever result was built
      // so far.
      if (RuntimeOptions.d().kbm() != RuntimeOptions.ajb.Lenient)
        throw new Dy(StringTable.d(2013339765), (Exception) ex);
    }
    catch (FatalException)
    {
      // Rethrown unchanged so the general catch below does not wrap it.
      throw;
    }
    catch (Exception ex)
    {
      throw new Dy(StringTable.d(2013339765), ex);
    }
    return (yy) this.result;
  }

  private void ReadContent()
  {
    // The reader is disposed once Build finishes or throws.
    using (Tf reader = new Tf(this.source.ndd(), this.source.ndd().d()))
    {
      ContentReader contentReader = new ContentReader(reader, this.result);
      this.result = contentReader.Build();
    }
  }
}
