using System;

/// <summary>
/// Cipher parameters with a fixed IV
/// </summary>
internal sealed class ParametersWithIv : ICipherParameters
{
    /// <summary>
    /// Wrapped key parameters. They are kept by reference and returned unchanged by GetParameters.
    /// </summary>
    private readonly ICipherParameters parameters;
    private readonly byte[] iv;

    /// <summary>
    /// Constructs the parameters with a copy of the IV
    /// </summary>
    /// <param name="parameters">parameters</param>
    /// <param name="iv">iv</param>
    /// <param name="ivOff">iv offset</param>
    /// <param name="ivLen">iv length</param>
    public ParametersWithIv(ICipherParameters parameters, byte[] iv, int ivOff, int ivLen)
    {

        if (parameters == null)
        {
            throw new ArgumentNullException("parameters");
        }

        if (iv == null)
        {
            throw new ArgumentNullException("iv");
        }

        this.parameters = parameters;
        // The IV is copied so later changes to the caller's array do not alter these parameters.
        // Array.Copy throws when ivOff plus ivLen runs past the end of iv.
        this.iv = new byte[ivLen];
        Array.Copy(iv, ivOff, this.iv, 0, ivLen);
    }

    /// <summary>
    /// Returns IV value (copy)
    /// </summary>
    /// <returns>IV</returns>
    public byte[] GetIv()
    {
        // A clone is returned so callers cannot change the stored IV.
        return (byte[])this.iv.Clone();
    }

    /// <summary>
    /// Returns parameters
    /// </summary>
    /// <returns>parameters</returns>
    public ICipherParameters GetParameters()
    {
        return this.parameters;
    }
}
