/*
 * Presents a set of imaging settings calls and forwards every one of them to the inner ProxyChain
 * held in a field. Before forwarding, matrix arguments go through Cloner.CloneOrNull and
 * color-pair arrays through CopyHelpers.DeepCopy. Color arguments are passed as Color2.d applied
 * to their jxc() value rather than as given. Scalars, strings, modes, channels and WriteOptions2
 * values pass through unchanged. Most settings come as a pair of overloads, one without options
 * and one with them, and both reach the same inner method.
 */
using System;

[Serializable]
internal sealed class ProxyChain
{
    /// <summary>
    /// The target of all forwarding; Inner() returns this same reference, so changes made through
    /// it are seen by this wrapper.
    /// </summary>
    [ArrayProperty]
    private ProxyChain inner;

    public ProxyChain()
    {
        this.inner = new ProxyChain();
    }

    internal ProxyChain Inner()
    {
        return inner;
    }

    public void SetMatrix(Matrix5x5 matrix)
    {
        // Only this overload rejects a null matrix; the overloads with a format pass the argument
        // straight to CloneOrNull.
        if (matrix == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405861394));
        }

        inner.SetMatrix(Cloner.CloneOrNull(matrix));
    }

    public void SetMatrix(Matrix5x5 matrix, ValueFormat format)
    {
        inner.SetMatrix(Cloner.CloneOrNull(matrix), format);
    }

    public void SetMatrix(Matrix5x5 matrix, ValueFormat format, WriteOptions2 options)
    {
        inner.SetMatrix(Cloner.CloneOrNull(matrix), format, options);
    }

    public void Release()
    {
        inner.Release();
    }

    public void ClearMatrix(WriteOptions2 options)
    {
        inner.ClearMatrix(options);
    }

    public void SetMatrices(Matrix5x5 matrix, Matrix5x5 secondary)
    {
        // Each matrix is passed through CloneOrNull on its own, so the primary and secondary
        // arguments are handled the same way.
        inner.SetMatrices(Cloner.CloneOrNull(matrix), Cloner.CloneOrNull(secondary));
    }

    public void SetMatrices(Matrix5x5 matrix, Matrix5x5 secondary, ValueFormat format)
    {
        inner.SetMatrices(Cloner.CloneOrNull(matrix), Cloner.CloneOrNull(secondary), format);
    }

    public void SetMatrices(Matrix5x5 matrix, Matrix5x5 secondary, ValueFormat format, WriteOptions2 options)
    {
        inner.SetMatrices(Cloner.CloneOrNull(matrix), Cloner.CloneOrNull(secondary), format, options);
    }

    public void SetThreshold(float threshold)
    {
        // No range check happens here; whatever float the caller gives reaches inner.
        inner.SetThreshold(threshold);
    }

    public void SetThreshold(float threshold, WriteOptions2 options)
    {
        inner.SetThreshold(threshold, options);
    }

    public void ClearThreshold()
    {
        inner.ClearThreshold();
    }

    public void ClearThreshold(WriteOptions2 options)
    {
        inner.ClearThreshold(options);
    }

    public void SetGamma(float gamma)
    {
        inner.SetGamma(gamma);
    }

    public void SetGamma(float gamma, WriteOptions2 options)
    {
        inner.SetGamma(gamma, options);
    }

    public void ClearGamma()
    {
        inner.ClearGamma();
    }

    public void ClearGamma(WriteOptions2 options)
    {
        inner.ClearGamma(options);
    }

    public void SetNoOp()
    {
        inner.SetNoOp();
    }

    public void SetNoOp(WriteOptions2 options)
    {
        inner.SetNoOp(options);
    }

    public void ClearNoOp()
    {
        inner.ClearNoOp();
    }

    public void ClearNoOp(WriteOptions2 options)
    {
        inner.ClearNoOp(options);
    }

    public void SetColorKey(Color2 low, Color2 high)
    {
        // Both bounds are converted the same way before forwarding, so inner never receives the
        // caller's Color2 values themselves.
        inner.SetColorKey(Color2.d(low.jxc()), Color2.d(high.jxc()));
    }

    public void SetColorKey(Color2 low, Color2 high, WriteOptions2 options)
    {
        inner.SetColorKey(Color2.d(low.jxc()), Color2.d(high.jxc()), options);
    }

    public void ResetAll()
    {
        // The reset is left entirely to inner; this wrapper keeps no state of its own to clear.
        inner.ResetAll();
    }

    public void ResetAll(WriteOptions2 options)
    {
        inner.ResetAll(options);
    }

    public void SetChannel(SourceHandle channel)
    {
        // The channel handle is forwarded as is, with no null check at this level.
        inner.SetChannel(channel);
    }

    public void SetChannel(SourceHandle channel, WriteOptions2 options)
    {
        inner.SetChannel(channel, options);
    }

    public void ClearChannel()
    {
        inner.ClearChannel();
    }

    public void ClearChannel(WriteOptions2 options)
    {
        inner.ClearChannel(options);
    }

    public void SetProfile(string profile)
    {
        // The profile string is forwarded unchanged, including null or empty.
        inner.SetProfile(profile);
    }

    public void SetProfile(string profile, WriteOptions2 options)
    {
        inner.SetProfile(profile, options);
    }

    public void ClearProfile()
    {
        inner.ClearProfile();
    }

    public void ClearProfile(WriteOptions2 options)
    {
        inner.ClearProfile(options);
    }

    public void SetColorPairs(ColorPair[] pairs)
    {
        // The array goes through DeepCopy before inner receives it.
        inner.SetColorPairs(CopyHelpers.DeepCopy(pairs));
    }

    public void SetColorPairs(ColorPair[] pairs, WriteOptions2 options)
    {
        inner.SetColorPairs(CopyHelpers.DeepCopy(pairs), options);
    }

    public void ClearAll()
    {
        inner.ClearAll();
    }

    public void ClearAll(WriteOptions2 options)
    {
        inner.ClearAll(options);
    }

    public void SetSecondaryColorPairs(ColorPair[] pairs)
    {
        // Unlike SetColorPairs, this method has no WriteOptions2 overload.
        inner.SetSecondaryColorPairs(CopyHelpers.DeepCopy(pairs));
    }

    public void Flush()
    {
        inner.Flush();
    }

    public void SetMode(DataMode mode)
    {
        inner.SetMode(mode);
    }

    public void SetMode(DataMode mode, Color2 color)
    {
        // The color goes through the same Color2.d(jxc()) step as in SetColorKey; the one-argument
        // overload forwards the mode alone.
        inner.SetMode(mode, Color2.d(color.jxc()));
    }

    public void SetMode(DataMode mode, Color2 color, bool clamp)
    {
        inner.SetMode(mode, Color2.d(color.jxc()), clamp);
    }
}
