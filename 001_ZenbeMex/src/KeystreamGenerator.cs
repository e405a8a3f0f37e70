/// <summary>
/// Deterministic random byte generator built on a keyed MAC. A key and a state, both sized by
/// mac.GetPosition(), are refreshed from seed material and then used to produce output by
/// repeatedly MACing the state. The constructor draws entropy, mixes it with the nonce and
/// personalization through Update, and starts the reseed counter. Generate can reseed first, emits
/// bytes, and then runs Update; Seed mixes in fresh entropy and resets the counter. Key, state and
/// counter are shared by all calls without locking.
/// </summary>
internal sealed class KeystreamGenerator : IChecksumBuffer
{
    private readonly byte[] key;
    private readonly byte[] state;
    private readonly ByteSource6 entropySource;
    private readonly IStreamWriter mac;
    private readonly int securityStrength;
    private long reseedCounter;

    public KeystreamGenerator(IStreamWriter mac, int securityStrength, ByteSource6 entropySource, byte[] personalization, byte[] nonce)
    {
        // The requested strength must not exceed what the MAC supports, and the entropy source
        // must offer at least that strength.
        if (securityStrength > BlockMath.GetMaxStrength(mac))
        {
            throw new System.ArgumentException(StringTable.Get(1246145543));
        }
        if (entropySource.GetStrength() < securityStrength)
        {
            throw new System.ArgumentException(StringTable.Get(1246143329));
        }
        this.mac = mac;
        this.securityStrength = securityStrength;
        this.entropySource = entropySource;
        byte[] entropy = this.GetEntropy();
        // Seed material is entropy, then nonce, then personalization, in that order.
        byte[] seedMaterial = ByteUtil.ConcatAll(new byte[][]{entropy, nonce, personalization});
        this.key = new byte[mac.GetPosition()];
        this.state = new byte[this.key.Length];
        // Every state byte starts at 1 before the first update.
        ByteUtil.Fill(this.state, 1);
        this.Update(seedMaterial);
        this.reseedCounter = 1L;
    }

    private static readonly long MaxReseedCount = 140737488355328L;
    private static readonly int MaxBitsPerRequest = 262144;

    private void Update(byte[] seedMaterial)
    {
        // With null seed material only the round tagged 0 runs; otherwise a second round tagged 1
        // mixes the material in again.
        this.UpdateRound(seedMaterial, 0);
        if (seedMaterial != null)
        {
            this.UpdateRound(seedMaterial, 1);
        }
    }

    private void UpdateRound(byte[] seedMaterial, byte round)
    {
        // Each round derives a new key as MAC(key, state, round byte, seed), then a new state as
        // MAC(new key, state).
        this.mac.SetSink(new KeyMaterial6(this.key));
        this.mac.Write(this.state, 0, this.state.Length);
        this.mac.WriteByte(round);
        if (seedMaterial != null)
        {
            this.mac.Write(seedMaterial, 0, seedMaterial.Length);
        }
        this.mac.Read(this.key, 0);

        this.mac.SetSink(new KeyMaterial6(this.key));
        this.mac.Write(this.state, 0, this.state.Length);
        this.mac.Read(this.state, 0);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int BitLength()
    {
        return this.state.Length * 8;
    }

    public int Generate(byte[] output, int offset, int length, byte[] additionalInput, bool predictionResistant)
    {
        int bits = length * 8;
        // Requests are capped at MaxBitsPerRequest bits, so 32768 bytes, giving 262144 bits, is
        // the largest allowed.
        if (bits > KeystreamGenerator.MaxBitsPerRequest)
        {
            throw new System.ArgumentException(StringTable.Get(1246143156) + KeystreamGenerator.MaxBitsPerRequest, StringTable.Get(1246143034));
        }
        // Once the counter passes MaxReseedCount without a reseed, Generate returns -1 and writes
        // nothing.
        if (this.reseedCounter > KeystreamGenerator.MaxReseedCount)
        {
            return -1;
        }
        if (predictionResistant)
        {
            // Prediction resistance reseeds with the additional input and then drops it, so it is
            // not mixed in a second time.
            this.Seed(additionalInput);
            additionalInput = null;
        }
        if (additionalInput != null)
        {
            this.Update(additionalInput);
        }
        byte[] result = new byte[length];

        // Output is built from state-sized blocks, each a fresh MAC of the state. For example, 40
        // bytes with a 32-byte state take one full block and 8 bytes of a second.
        int blocks = length / this.state.Length;
        this.mac.SetSink(new KeyMaterial6(this.key));
        for (int i = 0; i < blocks; i++)
        {
            this.mac.Write(this.state, 0, this.state.Length);
            this.mac.Read(this.state, 0);
            System.Array.Copy(this.state, 0, result, i * this.state.Length, this.state.Length);
        }
        if (blocks * this.state.Length < result.Length)
        {
            this.mac.Write(this.state, 0, this.state.Length);
            this.mac.Read(this.state, 0);
            System.Array.Copy(this.state, 0, result, blocks * this.state.Length, result.Length - blocks * this.state.Length);
        }

        // This update runs even with null input, so the key changes after every request.
        this.Update(additionalInput);
        this.reseedCounter++;
        System.Array.Copy(result, 0, output, offset, length);
        // Returns the number of bits produced.
        return bits;
    }

    public void Seed(byte[] additionalInput)
    {
        byte[] seedMaterial = ByteUtil.Concat(this.GetEntropy(), additionalInput);
        this.Update(seedMaterial);
        this.reseedCounter = 1L;
    }

    private byte[] GetEntropy()
    {
        byte[] entropy = this.entropySource.GetBytes();
        // Entropy shorter than the strength rounded up to whole bytes is rejected; for example,
        // strength 128 needs 16 bytes and 129 needs 17.
        if (entropy.Length < (this.securityStrength + 7) / 8)
        {
            throw new System.InvalidOperationException(StringTable.Get(1246143202));
        }
        return entropy;
    }
}
