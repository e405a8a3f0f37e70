/*
 * Constructs a StreamSourceBase from a Record2, adding no behaviour of its own.
 */
#nullable enable
internal sealed class StreamAdapter : StreamSourceBase
{
  internal StreamAdapter(Record2 record)
    : base(record)
  {
  }
}
