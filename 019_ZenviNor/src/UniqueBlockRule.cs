/*
 * Matches a document only when its parent has one specific node kind and no earlier sibling of
 * that same kind returns an equal value from the same comparison call. Among such siblings sharing
 * a value, only the first one matches.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;
internal sealed class UniqueBlockRule : NamedObject {
   public override bool Matches(IDrawingDocument document, string name) {
      if (document.GetParent() == null || document.GetParent().GetStyle() != NodeKind.__n8d50fa6247a644cf8a002fe9) {
         return false;
      }

      for (IDocumentNode2 node = document.PreviousSibling(); node != null; node = node.PreviousSibling()) {
         // The cast is made only after the kind check has passed.
         if (node.GetStyle() == NodeKind.__n8d50fa6247a644cf8a002fe9 && ((IDrawingDocument)node).__n579b6fa0eafd11ef9a15d81b() == document.__n579b6fa0eafd11ef9a15d81b()) {
            return false;
         }
      }

      return true;
   }
}
