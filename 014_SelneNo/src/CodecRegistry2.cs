/*
 * Maps integer ids to field factories. Ids -1, 1 and 3 return shared instances built once in the
 * static constructor. Id 0 gets a new GlyphRecordBuilder on each call, and any other id falls back
 * to the -1 factory.
 */
using System.Collections.Generic;

/// <summary>
/// Provides the field factories by their identifiers.
/// </summary>
internal static class CodecRegistry2
{
    private static readonly Dictionary<int, FieldFactory> codecs;

    static CodecRegistry2()
    {
        codecs = new Dictionary<int, FieldFactory>();
        codecs.Add(-1, new ValueWalker());
        codecs.Add(1, new ItemProvider());
        codecs.Add(3, new NamedFieldFactory());
    }

    public static FieldFactory GetCodec(int id)
    {
        FieldFactory codec;
        if (codecs.TryGetValue(id, out codec))
        {
            return codec;
        }

        if (id == 0)
        {
            codec = new GlyphRecordBuilder();
        }
        else
        {
            codec = codecs[-1];
        }

        return codec;
    }
}
