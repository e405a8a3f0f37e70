using System;
using System.Diagnostics;

/// <summary>
/// Immutable size whose constructors accept only 1 to 65535 per side. The default value (0×0) is
/// the only empty instance, and Empty() returns it.
/// </summary>
internal struct FrameSize : IEquatable<FrameSize>, ICloneable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly FrameSize empty = new FrameSize();

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameSize"/> struct.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">If value less than 1.</exception>
    public FrameSize(ushort width, ushort height)
    {
        if (width < 1)
            throw new ArgumentOutOfRangeException("width", (object)width, "Width cannot be lesser than 1");

        if (height < 1)
            throw new ArgumentOutOfRangeException("height", (object)height, "Height cannot be lesser than 1");

        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameSize"/> struct.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">If value less than 1 or more than ushort.MaxValue.</exception>
    public FrameSize(int width, int height)
    {
        // The range is checked before the cast so the cast never wraps: 70000 is rejected rather
        // than stored as 4464.
        if (width < 1 || width > ushort.MaxValue)
            throw new ArgumentOutOfRangeException("width", (object)width, string.Format("Width cannot be lesser than 1 or greater than {0}.{1} ({2}), but actually is {3}", "UInt16", "MaxValue", ushort.MaxValue, width));

        if (height < 1 || height > ushort.MaxValue)
            throw new ArgumentOutOfRangeException("height", (object)height, string.Format("Height cannot be lesser than 1 or greater than {0}.{1} ({2}), but actually is {3}", "UInt16", "MaxValue", ushort.MaxValue, height));

        this.width = (ushort)width;
        this.height = (ushort)height;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>
    /// The width.
    /// </returns>
    public ushort GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>
    /// The height.
    /// </returns>
    public ushort GetHeight()
    {
        return height;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is square.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is square; otherwise, <c>false</c>.
    /// </returns>
    public bool IsSquare()
    {
        return width == height;
    }

    /// <summary>
    /// Calculates the area.
    /// </summary>
    /// <returns>Width multiplied by height.</returns>
    public uint GetArea()
    {
        // The product is computed as int, which wraps above int.MaxValue in the default unchecked
        // context. The uint cast restores the value, so 65535×65535 gives 4294836225.
        return (uint)((int)width * (int)height);
    }

    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is empty; otherwise, <c>false</c>.
    /// </returns>
    public bool IsEmpty()
    {
        // The constructors reject zero, so this is true only for the default value.
        if (width == 0)
            return true;

        return height == 0;
    }

    /// <summary>
    /// Gets the ratio of width to height as a fraction.
    /// </summary>
    /// <returns>The fraction one for an empty size; otherwise width over height.</returns>
    public Fraction ToGridCell()
    {
        // Avoids dividing by a zero height; the empty size reports a ratio of one.
        if (IsEmpty())
            return Fraction.One;

        return Fraction.Create(width, height);
    }

    /// <summary>
    /// Resizes to new width.
    /// </summary>
    /// <param name="newWidth">The width.</param>
    /// <returns>Resized size.</returns>
    public FrameSize WithWidth(ushort newWidth)
    {
        // Convert.ToUInt16 rounds to nearest, with ties to even. For example, 1920×1080 with width
        // 1280 gives a scale of 0.667 and a height of 720. A height that rounds to 0 makes the
        // constructor throw. A height above 65535, or a scale from an empty size's zero width,
        // makes Convert throw OverflowException.
        double scale = (double)newWidth / (double)this.width;
        double scaledHeight = (double)this.height * scale;

        return new FrameSize(newWidth, Convert.ToUInt16(scaledHeight));
    }

    /// <summary>
    /// Resizes to new height.
    /// </summary>
    /// <param name="newHeight">The height.</param>
    /// <returns>Resized size.</returns>
    public FrameSize WithHeight(ushort newHeight)
    {
        // Same rounding and exceptions as WithWidth, with the roles of the two sides swapped.
        double scale = (double)newHeight / (double)this.height;

        return new FrameSize(Convert.ToUInt16((double)this.width * scale), newHeight);
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    public bool Equals(FrameSize other)
    {

        if ((int)this.width == (int)other.width)
            return this.height == other.height;

        return false;
    }

    /// <summary>
    /// Determines whether the specified System.Object is equal to the current System.Object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        // Requires an exact type match, so only a boxed FrameSize can compare equal.
        if (obj.GetType() != this.GetType())
            return false;

        return Equals((FrameSize)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            ushort num1 = this.width;
            // A ushort hashes to its own value, so 3×4 gives 3*397 ^ 4 = 1187.
            int hashCode = num1.GetHashCode() * 397;
            ushort num2 = this.height;
            return hashCode ^ num2.GetHashCode();
        }
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>The result of operator.</returns>
    public static bool operator ==(FrameSize left, FrameSize right)
    {
        FrameSize rhs = right;

        return left.Equals(rhs);
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>The result of operator.</returns>
    public static bool operator !=(FrameSize left, FrameSize right)
    {
        FrameSize rhs = right;

        return !left.Equals(rhs);
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        return string.Format("W:{0}×H:{1}", (object)this.width, (object)this.height);
    }

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    public FrameSize Copy()
    {
        // Returns a value copy without the validating constructor, so copying Empty() gives Empty().
        return this;
    }

    object ICloneable.Clone()
    {
        return (object)this.Copy();
    }

    /// <summary>
    /// Gets the <see cref="FrameSize"/> that represents empty size.
    /// </summary>
    /// <returns>
    /// The empty size.
    /// </returns>
    public static FrameSize Empty()
    {
        return empty;
    }
}
