using System;

/// <summary>
/// Holds four shorts. Equality and the hash use all four, so instances work as keys by value.
/// </summary>
internal sealed class ShortVector4 : DrawingLayerBase
{
    private short ioProxyAcadVersionMajor;
    private short ioProxyAcadVersionMinor;
    private short ioProxyAcadMaintVersion;
    private short ioProxyDwgVersionMaintenance;

    internal short GetX()
    {
        return ioProxyAcadVersionMajor;
    }

    /// <summary>
    /// Whatever the parameter names say, SetX through SetW store X, Y, Z and W in that order.
    /// </summary>
    internal void SetX(short minor)
    {
        ioProxyAcadVersionMajor = minor;
    }

    internal short GetY()
    {
        return ioProxyAcadVersionMinor;
    }

    internal void SetY(short proxyFlag)
    {
        ioProxyAcadVersionMinor = proxyFlag;
    }

    internal short GetZ()
    {
        return ioProxyAcadMaintVersion;
    }

    internal void SetZ(short major)
    {
        ioProxyAcadMaintVersion = major;
    }

    internal short GetW()
    {
        return ioProxyDwgVersionMaintenance;
    }

    internal void SetW(short dwgVersionMaintenance)
    {
        ioProxyDwgVersionMaintenance = dwgVersionMaintenance;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923733013), ioProxyAcadVersionMajor, ioProxyAcadVersionMinor, ioProxyAcadMaintVersion, ioProxyDwgVersionMaintenance);
    }

    private bool EqualsCore(ShortVector4 other)
    {
        return ioProxyAcadVersionMajor == other.ioProxyAcadVersionMajor &&
               ioProxyAcadVersionMinor == other.ioProxyAcadVersionMinor &&
               ioProxyAcadMaintVersion == other.ioProxyAcadMaintVersion &&
               ioProxyDwgVersionMaintenance == other.ioProxyDwgVersionMaintenance;
    }

    /// <summary>Determines whether the specified <see cref="System.Object" />, is equal to this instance.</summary>
    /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        return ReferenceEquals(this, obj) || obj is ShortVector4 other && EqualsCore(other);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // Multiply-by-397 and XOR mixing. Unchecked lets the multiplication wrap instead of
            // throwing.
            var hashCode = ioProxyAcadVersionMajor.GetHashCode();
            hashCode = (hashCode * 397) ^ ioProxyAcadVersionMinor.GetHashCode();
            hashCode = (hashCode * 397) ^ ioProxyAcadMaintVersion.GetHashCode();
            hashCode = (hashCode * 397) ^ ioProxyDwgVersionMaintenance.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Fixed kind code for this layer type.
    /// </summary>
    internal override int GetKind()
    {
        return 8;
    }

    /// <summary>
    /// Passes X, Y, Z and W to the rectangle constructor in that order.
    /// </summary>
    public override FloatRect CreateLayer()
    {
        return new FloatRect(ioProxyAcadVersionMajor, ioProxyAcadVersionMinor, ioProxyAcadMaintVersion, ioProxyDwgVersionMaintenance);
    }
}
