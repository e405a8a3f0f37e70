/*
 * Builds a DocumentBuilder over the given context, feeds it records read from the stream, then
 * returns it through the ref parameter.
 */
using System.IO;

internal sealed class BinaryStreamLoader : StreamLoaderBase
{
    internal override bool ReadFromStream(ref ReadContext image, Stream stream)
    {
        var wf = new DocumentBuilder(image);
        var breader = new BinaryReader(stream);
        wf.d(new IdPairRecordReader().Read(breader));
        image = wf;
        return true;
    }
}
