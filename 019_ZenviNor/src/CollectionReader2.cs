/*
 * Reads a four-byte payload, casts it to a CmykColor3 and returns it wrapped in a new
 * ValueWrapper7.
 */
using System.IO;

internal sealed class CollectionReader2 : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader a)
    {
        var wrapper = new ValueWrapper7();

        wrapper.SetTarget((CmykColor3)(object)new FourByteReader().ReadPayload(a));

        return wrapper;
    }
}
