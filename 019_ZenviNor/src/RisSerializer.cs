/*
 * Reads and writes a bounds state as a rectangle followed by an anchor point and a secondary
 * point, in the same order in both directions.
 */
using System.IO;

internal sealed class RisSerializer : RecordSerializer4
{
  /// <summary>
  /// Wraps the incoming value in a new BoundsState3, hands it back through the ref parameter and
  /// always reports success.
  /// </summary>
  public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
  {
    BoundsState3 state = new BoundsState3(value);
    state.SetBounds(RectangleIO.ReadRect(reader));
    state.SetAnchorPoint(ArrayIo2.ReadPoint(reader));
    state.SetSecondaryPoint(ArrayIo2.ReadPoint(reader));
    value = state;
    return true;
  }

  public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
  {
    // Expects a BoundsState3 such as Read produces; any other wrapper makes the cast throw.
    BoundsState3 state = (BoundsState3) value;
    RectangleIO.WriteRect(writer, state.GetBounds());
    ArrayIo2.WritePoint(writer, state.GetAnchorPoint());
    ArrayIo2.WritePoint(writer, state.GetSecondaryPoint());
  }
}
