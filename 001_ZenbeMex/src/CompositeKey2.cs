using System;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Key of five strings compared ordinally. The three-part constructor fills the last two parts with
/// empty strings.
/// </summary>
internal sealed class CompositeKey2
{
    private readonly string firstPart;

    private readonly string secondPart;

    private readonly string thirdPart;

    private readonly string fourthPart;

    private readonly string fifthPart;

    internal CompositeKey2(string first, string second, string third) : this(first, second, third, string.Empty, string.Empty)
    {
    }

    internal CompositeKey2(string first, string second, string third, string fourth, string fifth)
    {
        this.firstPart = first;
        this.secondPart = second;
        this.thirdPart = third;
        // A null fourth or fifth part becomes empty, so it equals a key built from three parts.
        // The first three parts are not normalised, so a null there makes GetHashCode throw.
        this.fourthPart = fourth ?? string.Empty;
        this.fifthPart = fifth ?? string.Empty;
    }


    /// <summary>
    ///     Determines whether the specified <see cref="System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Only an exact type match can be equal.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return this.KeysEqual((CompositeKey2)obj);
    }

    /// <summary>
    ///     Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance.</returns>
    public override int GetHashCode()
    {
        // Combines the parts by multiplying by 397 and xoring. Overflow wraps because arithmetic
        // is unchecked by default.
        int result = this.GetFirstPart().GetHashCode();
        result = result*397 ^ this.GetSecondPart().GetHashCode();
        result = result*397 ^ this.GetThirdPart().GetHashCode();
        result = result*397 ^ this.GetFourthPart().GetHashCode();
        result = result*397 ^ this.GetFifthPart().GetHashCode();
        return result;
    }


    /// <summary>
    ///     Determines whether the specified <see cref="CompositeKey2" />, is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="CompositeKey2" /> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="CompositeKey2" /> is equal to this instance; otherwise, <c>false</c>.</returns>
    protected bool KeysEqual(CompositeKey2 other)
    {
        // Ordinal, case-sensitive comparison. It must stay consistent with the string hash codes
        // used in GetHashCode.
        return String.Equals(this.GetFirstPart(), other.GetFirstPart(), StringComparison.Ordinal)
               && String.Equals(this.GetSecondPart(), other.GetSecondPart(), StringComparison.Ordinal)
               && String.Equals(this.GetThirdPart(), other.GetThirdPart(), StringComparison.Ordinal)
               && String.Equals(this.GetFourthPart(), other.GetFourthPart(), StringComparison.Ordinal)
               && String.Equals(this.GetFifthPart(), other.GetFifthPart(), StringComparison.Ordinal);
    }

    internal string GetFirstPart()
    {
        return this.firstPart;
    }

    internal string GetSecondPart()
    {
        return this.secondPart;
    }

    internal string GetThirdPart()
    {
        return this.thirdPart;
    }

    internal string GetFourthPart()
    {
        return this.fourthPart;
    }

    internal string GetFifthPart()
    {
        return this.fifthPart;
    }
}
