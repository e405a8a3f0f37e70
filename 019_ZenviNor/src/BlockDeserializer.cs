/*
 * Reads a payload whose byte length comes from the key, then swaps that payload in as the key.
 */
using System.IO;

internal sealed class BlockDeserializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags key, BinaryReader data, DecoderTables3 info)
    {
        var payload = new BinaryPayload4(key);
        payload.SetData(data.ReadBytes(payload.GetSecondValue()));
        key = payload;
        return true;
    }
}
