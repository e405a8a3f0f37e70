/*
 * Counts signature work for a Document source that already has signatures: it links them, deletes
 * old ones and returns the count linked. Previews count zero.
 */
using ZenbeMex;

internal sealed class DocumentItemCounter : TypeCache<DocumentItemCounter>, ISizeResolver
{
    public int GetCount(SignatureOperation2 operation)
    {
      int count = 0;
      if (operation.GetDocument().GetSource() is Document && operation.GetDocument2().GetSignatures().Count > 0)
      {
        count += operation.LinkDigitalSignatures();
        operation.DeleteOldDigitalSignatures();
      }
      return count;
    }

    public int GetCount(PreviewProcessor processor) => 0;
}
