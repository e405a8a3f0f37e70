/*
 * Decodes embedded objects only when their container key maps to the code given at construction.
 * The constructor rejects an invalid code or a null source. Decode returns a stream that pairs the
 * source with the object's payload. DecodeInto always throws.
 */
using System;

internal sealed class RecordObject : IImageDecoder
{
    private readonly int code;
    private readonly IStreamSource3 source;

    public RecordObject(int code, IStreamSource3 source)
    {
        if (!ArrayHelper.IsValidCode(code))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077821955));
        }

        if (source == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077821728));
        }

        this.code = code;
        this.source = source;
    }

    public IReadStream Decode(EmbeddedObjectData data)
    {
        CharsetKey key = data.GetContainer();
        // A null key or a key with a different code throws, and the key is appended to the
        // message.
        if (key == null || LanguageCodes.ToCode(key) != code)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077822075) + key);
        }

        return new CachedResource(source, data.GetPayload());
    }

    public bool DecodeInto(EmbeddedObjectData data, byte[] buffer)
    {
        throw new NotSupportedException();
    }

    private sealed class CachedResource : IReadStream
    {
        /// <summary>
        /// This is the source passed in at construction, kept here together with the payload bytes
        /// handed over by Decode.
        /// </summary>
        private readonly IStreamSource3 source;
        private readonly byte[] data;

        internal CachedResource(IStreamSource3 source, byte[] data)
        {
            this.source = source;
            this.data = data;
        }
    }
}
