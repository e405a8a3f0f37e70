/*
 * Filter that accepts only an extended language code at construction. Transform demands a key that
 * maps to that same code, then runs the data through a CryptoTransform whose generator is seeded
 * from the input's seed for that code's slot, using the filter parameters and the input's IV.
 */
using System;

using ZenbeMex;

internal sealed class KeyedEncryptor : FilterBase2 {
    private readonly int code;
    public KeyedEncryptor(ByteSource3 source, ValueKey key, int code) : base(source, key) {
        if (!LanguageCodes.IsExtended(code)) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077821955));
        }
        this.code = code;
    }
    public override byte[] Transform(CharsetKey key, byte[] data) {
        // A null key or a key for another code throws InvalidOperationException, and the key text
        // is appended to the message.
        if (key == null || LanguageCodes.ToCode(key) != code) {
            string message = StringTable2.Lookup(-2077822075);
            string keyText = key == null ? null : key.ToString();
            throw new System.InvalidOperationException(message + keyText);
        }
        int slot = LanguageCodes.GetSlot(code);
        IStreamBuffer buffer = new CryptoTransform(new ParagraphFactory(new SeededRandomGenerator(Input.GetSeed(slot))), new MemoryBufferWriter());
        buffer.Write(true, new CipherParameters2(Parameters, Input.GetIv()));
        buffer.WriteBytes(data, 0, data.Length);
        // A CryptoException3 raised while collecting the output is wrapped in CodecException2 with
        // code 80.
        try {
            return buffer.ToArray();
        } catch (CryptoException3 ex) {
            throw new CodecException2(80, ex);
        }
    }
}
