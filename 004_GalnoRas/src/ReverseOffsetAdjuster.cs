/*
 * Reads the inflater's buffered bit count and passes its negation to PushBits.
 */
#nullable disable
internal sealed class ReverseOffsetAdjuster : ObjectFactory
{
  public override void Apply(StreamInflater inflater)
  {
    int bufferedBits = inflater.ReadBufferedBits();
    inflater.PushBits(-bufferedBits);
  }
}
