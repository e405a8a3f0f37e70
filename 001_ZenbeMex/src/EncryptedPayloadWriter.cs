/*
 * Encrypts byte arrays with a fixed cipher and returns them through the encoder as readers. The
 * constructor rejects a null encoder, target or cipher, a target whose dmmv() is true, a cipher
 * whose dozt() is false, and any cipher that is not a KeyParameters2. GetResult hands back the
 * target unchanged.
 */
using System;

internal sealed class EncryptedPayloadWriter : IShapeWriter, IResultProvider
{
    protected readonly ByteSource3 Encoder;
    protected readonly ContentEncryptor Target;
    protected readonly CipherBase4 Cipher;

    public EncryptedPayloadWriter(ByteSource3 encoder, ContentEncryptor target, CipherBase4 cipher) : base()
    {
        if (encoder == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077822792));
        }
        if (target == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077822795));
        }
        if (target.dmmv())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077920965), StringTable2.Lookup(-2077822814));
        }
        if (cipher == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077822753));
        }
        if (!cipher.dozt())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077822911), StringTable2.Lookup(-2077822764));
        }
        if (!((object)cipher is KeyParameters2))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077822880) + cipher.GetType().FullName);
        }
        Encoder = encoder;
        Target = target;
        Cipher = cipher;
        return;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ContentEncryptor GetResult()
    {
        return Target;
    }

    public IByteReader Encrypt(FormatProxy format, byte[] data)
    {
        // The cast cannot fail, because the constructor accepts only KeyParameters2 ciphers.
        return EncryptWith(format, (KeyParameters2)(object)Cipher, data);
    }

    protected IByteReader EncryptWith(FormatProxy format, KeyParameters2 keyParameters, byte[] data)
    {
        EffectFormat effect = format.GetEffectFormat();
        // The whole array is encrypted from offset 0, using the format's epkw() value and the
        // encoder's aifn() value.
        byte[] encrypted = tkq.efer(data, 0, data.Length, keyParameters, effect.epkw(), Encoder.aifn());
        return Encoder.aifi(encrypted);
    }
}
