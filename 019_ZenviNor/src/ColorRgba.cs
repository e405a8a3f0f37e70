/*
 * Holds a color as four float channels and treats it as a vector, with channel-wise add, subtract,
 * scale, divide, lerp, length, normalizing and a 4×4 matrix transform. These operations return new
 * values; among the methods only the Set methods change the receiver. Equality compares channels
 * exactly, and the hash folds in all four channels.
 */
using System;

[Serializable]
public partial struct ColorRgba : IArithmetic<ColorRgba>, IEquatable<ColorRgba> {
    public float Red;
    public float Green;
    public float Blue;
    public float Alpha;

    public ColorRgba(float r, float g, float b, float a) // r, g, b, a mapping
    {
        Red = r;
        Green = g;
        Blue = b;
        Alpha = a;
    }

    /// <summary>
    /// Divides each channel by 255, so 255 becomes 1.0 and 51 becomes 0.2; no clamping is applied.
    /// </summary>
    public ColorRgba(Color2 color) {
        Red = color.GetR() / 255f;
        Green = color.GetG() / 255f;
        Blue = color.GetB() / 255f;
        Alpha = color.GetA() / 255f;
    }

    public float GetRed() {
        return Red;
    }

    public void SetRed(float value) {
        Red = value;
    }

    public float GetGreen() {
        return Green;
    }

    public void SetGreen(float value) {
        Green = value;
    }

    public float GetBlue() {
        return Blue;
    }

    public void SetBlue(float value) {
        Blue = value;
    }

    public float GetAlpha() {
        return Alpha;
    }

    public void SetAlpha(float value) {
        Alpha = value;
    }

    public float Length() {
        return (float)Math.Sqrt(LengthSquared());
    }

    public float LengthSquared() {
        // Alpha counts toward the length like the other channels: (3, 0, 4, 0) gives 25 here and 5
        // from Length.
        return Red * Red + Green * Green + Blue * Blue + Alpha * Alpha;
    }

    // Index operators 
    public float this[int i] {
        // Indexes 0 to 3 read Red, Green, Blue and Alpha in that order; any other index, negative
        // ones included, throws ArgumentOutOfRangeException.
        get {
            switch (i) {
                case 0:
                    return Red;
                case 1:
                    return Green;
                case 2:
                    return Blue;
                case 3:
                    return Alpha;
            }
            throw new ArgumentOutOfRangeException();
        }
    }

    public ColorRgba ScaleComponents(float c) {
        return new ColorRgba(FloatExtensions.Multiply(Red, c), FloatExtensions.Multiply(Green, c), FloatExtensions.Multiply(Blue, c), FloatExtensions.Multiply(Alpha, c));
    }

    public ColorRgba Lerp(ColorRgba to, float t) {
        return new ColorRgba(FloatExtensions.Lerp(Red, to.Red, t), FloatExtensions.Lerp(Green, to.Green, t), FloatExtensions.Lerp(Blue, to.Blue, t), FloatExtensions.Lerp(Alpha, to.Alpha, t));
    }

    /// <summary>
    /// Combines the same channel of this color, a and b with the weights in c, one channel at a
    /// time through FloatExtensions.WeightedSum.
    /// </summary>
    public ColorRgba Interpolate(ColorRgba a, ColorRgba b, Vector33 c) {
        return new ColorRgba(FloatExtensions.WeightedSum(Red, a.Red, b.Red, c), FloatExtensions.WeightedSum(Green, a.Green, b.Green, c), FloatExtensions.WeightedSum(Blue, a.Blue, b.Blue, c), FloatExtensions.WeightedSum(Alpha, a.Alpha, b.Alpha, c));
    }

    // Return normalized vector. Doesn't change this vector
    public ColorRgba Normalized() {
        float d = 1.0f / Length();
        return this * d;
    }

    // Return normalized vector, or this one if its length is zero.
    public ColorRgba NormalizeOrSelf() {
        // Lengths at or below float.Epsilon return the color unchanged instead of dividing by
        // them; (3, 0, 4, 0) has length 5 and becomes (0.6, 0, 0.8, 0).
        float d = Length();
        if (d > float.Epsilon) {
            float o = 1.0f / d;
            return this * o;
        }
        return this;
    }

    /// <summary>
    /// Keeps Red and Green only; ToVector3 below also keeps Blue, and both drop Alpha.
    /// </summary>
    public Vector24 ToVector2() {
        return new Vector24(Red, Green);
    }

    public Vector33 ToVector3() {
        return new Vector33(Red, Green, Blue);
    }

    public override bool Equals(object other) {
        if (other is ColorRgba) {
            return Equals((ColorRgba)other);
        }

        return false;
    }

    public override int GetHashCode() {
        return ((((391 + Red.GetHashCode()) * 23 + Green.GetHashCode()) * 23 + Blue.GetHashCode()) * 23) + Alpha.GetHashCode();
    }

    public bool Equals(ColorRgba other) {
        // Exact comparison with no tolerance, so channels that differ only by rounding are
        // unequal, and a NaN channel makes a color unequal even to itself.
        return Red == other.Red && Green == other.Green && Blue == other.Blue && Alpha == other.Alpha;
    }

    public static bool operator ==(ColorRgba a, ColorRgba b) {
        return a.Equals(b);
    }

    public static bool operator !=(ColorRgba a, ColorRgba b) {
        return !a.Equals(b);
    }

    public static ColorRgba Zero() {
        return new ColorRgba(0f);
    }
    public static ColorRgba operator -(ColorRgba a, ColorRgba b) {
        return new ColorRgba(a.Red - b.Red, a.Green - b.Green, a.Blue - b.Blue, a.Alpha - b.Alpha);
    }
    public static ColorRgba operator +(ColorRgba a, ColorRgba b) {
        return new ColorRgba(a.Red + b.Red, a.Green + b.Green, a.Blue + b.Blue, a.Alpha + b.Alpha);
    }
    public static ColorRgba operator *(ColorRgba a, float d) {
        return new ColorRgba(a.Red * d, a.Green * d, a.Blue * d, a.Alpha * d);
    }

    public static ColorRgba operator /(ColorRgba a, float d) {
        // Uses one reciprocal for all four channels; a d of 0 makes it infinite, turning nonzero
        // channels infinite and zero channels NaN.
        float rd = 1f / d;
        return new ColorRgba(a.Red * rd, a.Green * rd, a.Blue * rd, a.Alpha * rd);
    }

    public static ColorRgba Transform(Matrix42 m, ColorRgba v) {
        // Each output channel is the dot product of one matrix row with (Red, Green, Blue, Alpha),
        // so an identity matrix with M44 set to 0.5 halves only alpha.
        float r = m.M11 * v.Red + m.M12 * v.Green + m.M13 * v.Blue + m.M14 * v.Alpha;
        float g = m.M21 * v.Red + m.M22 * v.Green + m.M23 * v.Blue + m.M24 * v.Alpha;
        float b = m.M31 * v.Red + m.M32 * v.Green + m.M33 * v.Blue + m.M34 * v.Alpha;
        float alpha = m.M41 * v.Red + m.M42 * v.Green + m.M43 * v.Blue + m.M44 * v.Alpha;
        return new ColorRgba(r, g, b, alpha);
    }
}
