/*
 * Accepts only a key whose language code is 2056 and throws with the key's text otherwise. It then
 * initialises a transformer over an empty array with the inherited parameters in the true mode and
 * returns it wrapped in a ResultWrapper.
 */
using System;

internal sealed class EmbeddedObjectFactory : FilterBase2
{
    public EmbeddedObjectFactory(ByteSource3 source, FixedKeyCipher cipher) : base(source, cipher)
    {
    }

    public override IStreamAccessor Flush(CharsetKey key)
    {
        if (key == null || LanguageCodes.ToCode(key) != 2056)
        {
            string message = StringTable2.Lookup(-2077822075);
            // A null key leaves keyText null, and string concatenation treats that as empty, so
            // only the looked-up message is thrown.
            string keyText = key == null ? null : key.ToString();
            throw new InvalidOperationException(message + keyText);
        }

        StreamTransformer transformer = new StreamTransformer(ArrayHelper.EmptyArray);
        transformer.Write(true, (ICipherParameters)Parameters);
        return new ResultWrapper(transformer);
    }
}
