/*
 * Maps eight ASCII letter codes to LineCap2 kinds and uses them to tag raw records by their first
 * byte. TryExtract hands a ConcreteToken back to itself together with this resolver, so the token
 * drives extraction while HasCode and CreateEntity serve as lookups. Any other source yields null
 * and false.
 */
using System.Collections.Generic;

internal sealed class ByteCodeResolver : ExtractorBase
{
    private readonly Dictionary<byte, LineCap2> codes = new Dictionary<byte, LineCap2>();

    internal ByteCodeResolver()
    {
        codes.Add(global::System.Convert.ToByte('a'), LineCap2.DML_EFFECTS);
        codes.Add(global::System.Convert.ToByte('b'), LineCap2.DML_EFFECTS_PROPERTIES);
        codes.Add(global::System.Convert.ToByte('c'), LineCap2.DML_RENDERING);
        codes.Add(global::System.Convert.ToByte('l'), LineCap2.DML_SCENE3D);
        codes.Add(global::System.Convert.ToByte('p'), LineCap2.DML_SHAPE3D);
        codes.Add(global::System.Convert.ToByte('r'), LineCap2.DML_SHADOW);
        codes.Add(global::System.Convert.ToByte('t'), LineCap2.DML_SCENE3D_PROPERTIES);
        codes.Add(global::System.Convert.ToByte('v'), LineCap2.DML_VECTOR3D);
    }

    public override bool TryExtract(IHasFlag source, out DataChunk3 result)
    {
        if (source is ConcreteToken token)
        {
            return token.TryExtractWith(this, out result);
        }
        result = null;
        return false;
    }

    internal bool HasCode(byte code)
    {
        // A linear scan over the eight entries, with the same result as a key lookup.
        foreach (KeyValuePair<byte, LineCap2> item in codes)
        {
            if (item.Key == code)
            {
                return true;
            }
        }
        return false;
    }

    internal DataChunk3 CreateEntity(long handle, byte[] data)
    {
        LineCap2 entityType = LineCap2.IGNORE;
        // Empty data, or a first byte not in the table, keeps IGNORE; for example, data starting
        // with 0x6C ('l') becomes DML_SCENE3D.
        if (data.Length != 0)
        {
            foreach (KeyValuePair<byte, LineCap2> item in codes)
            {
                if (item.Key == data[0])
                {
                    entityType = item.Value;
                    break;
                }
            }
        }
        return new TypedRecord(handle, data, entityType);
    }
}
