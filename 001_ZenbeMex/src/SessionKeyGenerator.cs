/*
 * Produces eight-byte keys. The bytes are random with parity set and are redrawn while IsWeakKey
 * rejects them, after Initialize has normalised the key strength.
 */
using System;

internal class SessionKeyGenerator : KeyGeneratorBase
{
    public SessionKeyGenerator()
    {
    }

    internal SessionKeyGenerator(int strength) : base(strength)
    {
    }

    protected override void Initialize(KeyContext context)
    {
        base.Initialize(context);
        // A strength of 0 or 7 becomes 8, and any value other than 8 throws ArgumentException.
        if (KeyStrength == 0 || KeyStrength == 7)
        {
            KeyStrength = 8;
            return;
        }

        if (KeyStrength != 8)
            throw new ArgumentException(StringTable.Get(1246162298) + 64.ToString() + StringTable.Get(1246162324));
    }

    protected override byte[] GenerateKey()
    {
        byte[] key = new byte[8];
        do
        {
            RandomSource.NextBytes(key);
            DesKeyHelper.SetOddParity(key);
        }
        while (DesKeyHelper.IsWeakKey(key, 0));

        return key;
    }
}
