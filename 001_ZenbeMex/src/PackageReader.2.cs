/*
 * Reads a stream, given directly or as a non-writable MemoryStream over bytes, into an ftb. An
 * IOException is rethrown as tsb with the original as the inner exception.
 */
using System.IO;

internal sealed class PackageReader : Esb
{
    public PackageReader(byte[] rawData)
        : this(new MemoryStream(rawData, false))
    {
    }

    public PackageReader(Stream docData)
        : base(docData)
    {
    }

    public ftb ReadPackage()
    {
        try
        {
            gkb compoundFile = new gkb((zib)aqu.d(16));
            ikb root = compoundFile.f();
            tib contents = (tib)root.d(4);

            return new ftb(root.c().ToString(), new gDb(contents.tib1RIa()));
        }
        catch (IOException e)
        {
            throw new tsb(iEb.i(-612665793), e);
        }
    }
}
