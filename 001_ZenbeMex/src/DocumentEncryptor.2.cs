/*
 * Binds a key to a fixed mode and transforms one input block into an output block of exact sizes.
 * Attach must run first. It unwraps optional wrapped parameters to get a random source and keeps
 * the BlockHandle key. It then builds keyParameters through CreateParameters, which requires the
 * key's descriptor to share this mode's handler. GetPosition, GetLength and Copy all read
 * keyParameters, so they fail until Attach has run.
 */
using System;


internal sealed class DocumentEncryptor : IStreamChunk
{
    private readonly ModeDescriptor mode;

    private BlockHandle key;

    private KeyParameters keyParameters;

    public DocumentEncryptor(ModeDescriptor mode)
    {
        this.mode = mode;
    }

    public void Attach(ICipherParameters parameters)
    {
        RandomSource3 random = null;
        if (parameters is CipherParameters2 wrapped)
        {
            random = wrapped.copp();
            parameters = wrapped.copo();
        }

        BlockHandle handle = parameters as BlockHandle;
        if (handle == null)
        {
            // Only a BlockHandle is accepted, and only after any wrapper has been removed.
            throw new ArgumentException(StringTable2.Lookup(-2077769435));
        }

        key = handle;
        keyParameters = CreateParameters(key.avrh(), KeyFactory.fbkk(random));
    }

    public int GetPosition
    {
        get
        {
            return keyParameters.ceam();
        }
    }

    public int GetLength
    {
        get
        {
            return keyParameters.ceaj();
        }
    }

    public void Copy(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, int outputLength)
    {
        ByteArrayHelper.acie(input, inputOffset, inputLength);
        ByteArrayHelper.acie(output, outputOffset, outputLength);
        // Lengths must match exactly: if GetPosition is 16, an input length of 15 or 17 is
        // rejected before any work is done.
        if (GetPosition != inputLength)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077765906));
        }

        if (GetLength != outputLength)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077769447));
        }

        // The first cdzx call fills a fresh 32-byte array, which is then passed into the second
        // call along with the key's amor value.
        byte[] array = new byte[32];
        keyParameters.cdzx(array, array.Length);
        keyParameters.cdzx(input, inputOffset, output, outputOffset, key.amor(), array);
    }

    private KeyParameters CreateParameters(ModeDescriptor descriptor, RandomSource3 random)
    {
        LayoutKind2 handler = descriptor.GetHandler();
        if (descriptor.GetHandler() != mode.GetHandler())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077769452), StringTable2.Lookup(-2077769364));
        }

        return handler.Create(random);
    }
}
