/// <summary>
/// Applies one style name, with the same document context, to every paragraph layout in the list,
/// in list order.
/// </summary>
internal static class Broadcaster
{
  internal static void Broadcast(string styleName, System.Collections.Generic.IList<IParagraphLayout> layouts, IDocumentContext2 context)
  {
    foreach (IParagraphLayout layout in (System.Collections.Generic.IEnumerable<IParagraphLayout>) layouts)
      layout.ApplyStyle(styleName, context);
  }
}
