/*
 * Represents an inclusive red, green and blue box of colours and tests whether a colour falls
 * inside it. The box is built either around a centre colour with a tolerance or from two corner
 * colours. Both constructors throw before storing anything if a colour is null or empty.
 */
using System;

[Serializable]
internal sealed class ColorRange
{
    private readonly ArgbColor3 min;
    private readonly ArgbColor3 max;

    public ColorRange(ArgbColor3 color, int tolerance)
    {
        if (ReferenceEquals(color, null) || color.IsEmpty())
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923704306));
        }

        // Each channel is widened by the tolerance and clamped to 0..255. For red 250 and
        // tolerance 10, min red is 240 and max red is 260, clamped to 255.
        min = new ArgbColor3(
            Math.Max(color.Red2() - tolerance, 0),
            Math.Max(color.Green2() - tolerance, 0),
            Math.Max(color.Blue2() - tolerance, 0));
        max = new ArgbColor3(
            Math.Min(color.Red2() + tolerance, 255),
            Math.Min(color.Green2() + tolerance, 255),
            Math.Min(color.Blue2() + tolerance, 255));
    }

    public ColorRange(ArgbColor3 min, ArgbColor3 max)
    {
        if (ReferenceEquals(min, null) || min.IsEmpty())
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923704301));
        }

        if (ReferenceEquals(max, null) || max.IsEmpty())
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923704296));
        }

        this.min = min;
        this.max = max;
    }

    public ArgbColor3 Min()
    {
        return min;
    }

    public ArgbColor3 Max()
    {
        return max;
    }

    public bool Contains(ArgbColor3 color)
    {
        // Every bound is inclusive and only red, green and blue are compared, so any other part of
        // the colour is ignored.
        return color.Red2() >= Min().Red2()
            && color.Red2() <= Max().Red2()
            && color.Green2() >= Min().Green2()
            && color.Green2() <= Max().Green2()
            && color.Blue2() >= Min().Blue2()
            && color.Blue2() <= Max().Blue2();
    }

    public override int GetHashCode()
    {
        return (min.GetHashCode() * 397) ^ max.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }
}
