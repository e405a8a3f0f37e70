/*
 * Holds a raw byte payload for a stream segment. Loading fills Data from the reader. Saving writes
 * Data through the segment's padding routine once IsDone reports true; otherwise the base output
 * is used.
 */
using System.IO;

internal sealed class CompressedPayload : StreamSegment
{
  internal byte[] Data;

  internal byte[] GetData()
  {
    // Load runs first, so the returned array reflects the stored bytes rather than an unloaded
    // field.
    this.Load();
    return this.Data;
  }

  internal override void OnSave(BinaryStreamReader3 reader)
  {
    base.OnSave(reader);
  }

  internal override void OnLoad(BinaryStreamReader3 reader)
  {
    base.OnLoad(reader);
    // After the base load, the reader jumps to the offset given by GetLength and reads GetPadding
    // bytes as the payload.
    reader.SetPosition(this.GetLength());
    this.Data = reader.ReadBytes((int) this.GetPadding());
  }

  internal override void GetBytes(out byte[] data, out uint length, out uint padding)
  {
    if (this.IsDone())
    {
      using (MemoryStream memoryStream = new MemoryStream())
      {
        using (BinaryStreamWriter writer = new BinaryStreamWriter(memoryStream, true))
        {
          if (this.Data != null)
            writer.WriteBytes(this.Data);
          this.PadAndFinish(writer, memoryStream, out data, out length, out padding);
        }
      }
    }
    else
      base.GetBytes(out data, out length, out padding);
  }
}
