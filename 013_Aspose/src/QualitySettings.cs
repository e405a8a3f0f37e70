/*
 * Mutable settings of five integers, with value equality. Each setting has a get/set method pair,
 * and equality and hashing use all five.
 */
using System;

internal sealed class QualitySettings : IEquatable<QualitySettings>
{
    /// <summary>
    /// GetDefault returns this one shared instance, so calling a setter on it changes the defaults
    /// seen by every caller.
    /// </summary>
    private static readonly QualitySettings Default = new QualitySettings();
    private int limit = 255;
    private int alpha = 12;
    private int beta = 96;
    private int gamma = 10;
    private int step = 4;

    public QualitySettings()
    {
    }

    #region JPG

    public int Limit()
    {
        return limit;
    }

    public void Limit(int to)
    {
        limit = to;
    }

    public int Alpha()
    {
        return alpha;
    }

    public void Alpha(int b)
    {
        alpha = b;
    }

    public int Beta()
    {
        return beta;
    }

    public void Beta(int q)
    {
        beta = q;
    }

    public int Gamma()
    {
        return gamma;
    }

    public void Gamma(int c)
    {
        gamma = c;
    }

    public int Step()
    {
        return step;
    }

    public void Step(int dR)
    {
        step = dR;
    }

    public static QualitySettings GetDefault()
    {
        return Default;
    }

    #endregion

    #region Object

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj as QualitySettings);
    }

    public bool Equals(QualitySettings other)
    {
        return AreEqual(this, other);
    }

    public static bool AreEqual(QualitySettings first, QualitySettings second)
    {
        // Also covers both being null, which counts as equal.
        if (ReferenceEquals(first, second))
        {
            return true;
        }

        // Exactly one null is unequal; this keeps the field reads below from dereferencing null.
        if (first == null || second == null)
        {
            return false;
        }

        return first.Limit() == second.Limit() &&
               first.Alpha() == second.Alpha() &&
               first.Beta() == second.Beta() &&
               first.Gamma() == second.Gamma() &&
               first.Step() == second.Step();
    }

    public override int GetHashCode()
    {
        // Combines the five values in the same order AreEqual compares them, so equal settings
        // hash equally. Overflow wraps in the default unchecked context. The values are mutable,
        // so changing an instance already stored in a hash set changes its hash.
        var hashCode = -8832819 + Limit().GetHashCode();
        hashCode = hashCode * -1521134295 + Alpha().GetHashCode();
        hashCode = hashCode * -1521134295 + Beta().GetHashCode();
        hashCode = hashCode * -1521134295 + Gamma().GetHashCode();
        hashCode = hashCode * -1521134295 + Step().GetHashCode();
        return hashCode;
    }

    #endregion
}
