/*
 * Writes the object returned by GetHeader to the given stream through its Save method.
 */
using System.IO;

internal sealed class PdfSaver : ContentSerializer
{
    public override void Serialize(Stream stream)
    {
        this.GetHeader().Save(stream);
    }
}
