/*
 * Seeks to an absolute index or by a relative delta, returning an int.
 */
#nullable disable
internal interface IIndexMapper
{
  int SeekTo(int index);

  int SeekBy(int delta);
}
