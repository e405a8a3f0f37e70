/*
 * Holds a single element. WriteValue keeps it only when its payload is StreamDataLength, and
 * WriteMarker writes it followed by the marker byte 92, the value GetName returns in hex form.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class StreamDataLengthAttribute : RecordBase4
{
  private ElementHolder2 _streamDataLength;

  /// <summary>
  /// Returns null rather than an empty list.
  /// </summary>
  public override IList<IBinaryRecord> AsList() => (IList<IBinaryRecord>) null;

  [SpecialName]
  public override string GetName() => RecordBase4.ToHexString(92);

  public override void WriteMarker(ExtendedBinaryWriter writer)
  {
    RecordBase4.WriteObject(this._streamDataLength, writer);
    writer.WriteByte(92);
  }

  protected internal override void WriteValue(ElementHolder2 p)
  {
    // Any other payload is ignored, and a second matching element replaces the first.
    if (p.GetPayload() != PrintCommand.StreamDataLength)
      return;
    this._streamDataLength = p;
  }

  public ElementHolder2 GetStreamDataLength() => this._streamDataLength;

  public void SetStreamDataLength(ElementHolder2 v) => this._streamDataLength = v;
}
