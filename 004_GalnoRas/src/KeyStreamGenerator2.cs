/*
 * Produces random byte blocks from a RandomSource2 engine, each block as long as the strength in
 * bits rounded up to whole bytes. Calling Init with an EntropySource sets the engine explicitly.
 * Without Init, the first GenerateBytes call builds a new RandomSource2 with the default strength
 * from the int constructor, and it throws if the parameterless constructor was used.
 */
using System;
internal class KeyStreamGenerator2
{
    protected internal RandomSource2 Engine;
    protected internal int StrengthBytes;
    private int defaultStrength;
    private bool uninitialised = true;
    public KeyStreamGenerator2()
    {
    }
    internal KeyStreamGenerator2(int defaultStrength)
    {
        bool flag = defaultStrength < 1;
        if (flag)
        {
            throw new System.ArgumentException("strength must be a positive value", "defaultStrength");
        }
        this.defaultStrength = defaultStrength;
    }
    /// <summary>
    /// Returns only the constructor's default, not the strength passed to Init.
    /// </summary>
    public int GetStrength()
    {
        return this.defaultStrength;
    }
    public void Init(EntropySource parameters)
    {
        bool flag = parameters == null;
        if (flag)
        {
            throw new System.ArgumentNullException("parameters");
        }
        this.uninitialised = false;
        this.InitEngine(parameters);
    }
    protected virtual void InitEngine(EntropySource parameters)
    {
        this.Engine = parameters.Random();
        // Bits are rounded up to bytes: 256 gives 32, and 129 gives 17.
        this.StrengthBytes = (parameters.Strength() + 7) / 8;
    }
    public byte[] GenerateBytes()
    {
        bool flag = this.uninitialised;
        if (flag)
        {
            bool flag2 = this.defaultStrength < 1;
            if (flag2)
            {
                throw new System.InvalidOperationException("Generator has not been initialised");
            }
            // The flag is cleared first, so the fallback engine is built only once.
            this.uninitialised = false;
            this.InitEngine(new EntropySource(new RandomSource2(), this.defaultStrength));
        }
        return this.ProduceBytes();
    }
    protected virtual byte[] ProduceBytes()
    {
        return this.Engine.__n37321d7392f4becad6773299(this.StrengthBytes);
    }
}
