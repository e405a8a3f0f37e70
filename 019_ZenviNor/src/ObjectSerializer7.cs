/*
 * ReadObject reads the document info and then node data, and wraps both in a CloneableContext.
 * WriteObject writes in the same order.
 */
using System.IO;

internal sealed class ObjectSerializer7
{
  public static DocumentProperties ReadObject(BinaryReader a)
  {
    CloneableContext context = new CloneableContext(DocumentInfoIO.ReadDocumentInfo(a));
    context.SetExtraData(NodeSerializer4.Read(a));
    return (DocumentProperties) context;
  }

  public static void WriteObject(BinaryWriter a, DocumentProperties b)
  {
    DocumentInfoIO.WriteDocumentInfo(a, b);
    // Only a CloneableContext carries extra data, so other instances stop after the document info.
    if (!(b is CloneableContext))
      return;
    NodeSerializer4.Write(a, ((CloneableContext) b).GetExtraData());
  }
}
