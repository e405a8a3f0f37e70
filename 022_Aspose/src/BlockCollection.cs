/// <summary>
/// An ordered collection of RecordHolder items that adds nothing to the base Collection behaviour.
/// </summary>
internal sealed class BlockCollection : System.Collections.ObjectModel.Collection<RecordHolder>
{
  public BlockCollection()
  {
  }
}
