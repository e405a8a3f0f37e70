using System;

internal sealed class EncoderSettings : IEquatable<EncoderSettings>
{
    #region Fields

    private int ceiling = 255;

    private int width = 12;

    private int height = 96;

    private int depth = 10;

    private int channels = 4;
    #endregion

    #region Constructors

    public EncoderSettings()
    {
    }
    #endregion

    #region Properties

    private static readonly EncoderSettings DefaultInstance = new EncoderSettings();

    public int GetCeiling()
    {
        return this.ceiling;
    }

    public void SetCeiling(int value)
    {
        this.ceiling = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public int GetChannels()
    {
        return this.channels;
    }

    public void SetChannels(int value)
    {
        this.channels = value;
    }

    public static EncoderSettings GetDefault()
    {
        return DefaultInstance;
    }
    #endregion

    #region Methods

    /// <summary>Determines whether the specified <see cref="object"/>, is equal to this instance.</summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
        return AreEqual(this, obj as EncoderSettings);
    }

    /// <summary>Determines whether the specified <see cref="EncoderSettings"/> is equal to this instance.</summary>
    /// <param name="other">The <see cref="EncoderSettings"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="EncoderSettings"/> is equal to this instance; otherwise, <c>false</c>.</returns>
    public bool Equals(EncoderSettings other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// Determines whether the specified instances are equal.
    /// </summary>
    /// <param name="lhs">The LHS.</param>
    /// <param name="rhs">The RHS.</param>
    /// <returns>The result of comparison</returns>
    public static bool AreEqual(EncoderSettings lhs, EncoderSettings rhs)
    {
        if (ReferenceEquals(lhs, rhs))
        {
            return true;
        }

        if ((object)lhs == null || (object)rhs == null)
        {
            return false;
        }

        return lhs.GetCeiling() == rhs.GetCeiling() && lhs.GetWidth() == rhs.GetWidth() && lhs.GetHeight() == rhs.GetHeight() && lhs.GetDepth() == rhs.GetDepth() && lhs.GetChannels() == rhs.GetChannels();
    }

    /// <summary>Serves as a hash function for a particular type.</summary>
    /// <returns>A hash code for the current <see cref="object"/>.</returns>
    public override int GetHashCode()
    {
        unchecked
        {
            int hash = -8832819 + this.GetCeiling().GetHashCode();
            hash = (hash * -1521134295) + this.GetWidth().GetHashCode();
            hash = (hash * -1521134295) + this.GetHeight().GetHashCode();
            hash = (hash * -1521134295) + this.GetDepth().GetHashCode();
            hash = (hash * -1521134295) + this.GetChannels().GetHashCode();

            return hash;
        }
    }
    #endregion
}
