/*
 * Holds a TokenReader and a DCT flag, both fixed at construction; a null reader throws
 * ArgumentNullException, and the base is constructed with false.
 */
using System;

internal sealed class ColorProfileEntry : ExecutableResource
{
    public ColorProfileEntry(TokenReader tokenReader, bool isDct = false)
        : base(false)
    {
        if (tokenReader == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312945603));
        }

        TokenReader = tokenReader;
        IsDct = isDct;
    }

    public TokenReader TokenReader { get; private set; }

    public bool IsDct { get; private set; }
}
