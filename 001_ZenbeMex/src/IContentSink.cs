/*
 * Receives a NodeRange to relink through its one method.
 */
#nullable disable
internal interface IContentSink
{
  void Relink(NodeRange range);
}
