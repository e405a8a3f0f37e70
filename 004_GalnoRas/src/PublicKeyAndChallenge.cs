/*
 * Wraps an ASN.1 sequence whose first element is read as the public key and whose second is read
 * as the challenge text, keeping the original sequence as its content. GetInstance returns an
 * existing instance unchanged or wraps a sequence, and throws ArgumentException for other types.
 */
using System;

internal sealed class PublicKeyAndChallenge : AsnEncodable
{
    private EncodableSequence sequence;
    private KeyParameterPair2 publicKey;
    private Utf8Text challenge;

    public PublicKeyAndChallenge(EncodableSequence spkacSequence)
    {
        sequence = spkacSequence;
        publicKey = KeyParameterPair2.FromObject(spkacSequence[0]);
        challenge = Utf8Text.FromObject(spkacSequence[1]);
    }

    public static PublicKeyAndChallenge GetInstance(object obj)
    {
        if (obj is PublicKeyAndChallenge)
        {
            return (PublicKeyAndChallenge)obj;
        }

        if (obj is EncodableSequence)
        {
            return new PublicKeyAndChallenge((EncodableSequence)obj);
        }

        throw new ArgumentException("unknown object in 'PublicKeyAndChallenge' factory : " + obj.GetType().Name + ".");
    }

    public override PdfObject GetContent()
    {
        // Returns the sequence passed in, not one rebuilt from the parsed fields.
        return sequence;
    }

    public KeyParameterPair2 PublicKey()
    {
        return publicKey;
    }

    public Utf8Text Challenge()
    {
        return challenge;
    }
}
