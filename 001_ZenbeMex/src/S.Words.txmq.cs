/// <summary>
/// Generic indexed contract that reserves capacity and gives a stream or a span view for each
/// index.
/// </summary>
internal interface IIndexedCollection<T>
{
  void EnsureCapacity(int capacity);

  IStream<T> GetStream(int index);

  SpanView<T> GetSpan(int index);
}
