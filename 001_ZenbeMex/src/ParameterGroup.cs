/// <summary>
/// Groups three optional angles with value equality and a Clone that copies the angles.
/// </summary>
internal sealed class ParameterGroup
{
    private Angle mPrimary;
    private Angle mSecondary;
    private Angle mTertiary;

    public ParameterGroup()
    {
    }

    public override bool Equals(object other)
    {
        if (other == this) return true;
        // Once ArgumentGuard.AreEquivalent accepts the pair, other is cast to ParameterGroup. Each
        // angle is compared with object.Equals, so two nulls count as equal.
        if (!ArgumentGuard.AreEquivalent(this, other)) return false;
        ParameterGroup o = (ParameterGroup)other;
        return object.Equals(o.Primary(), Primary()) && object.Equals(o.Secondary(), Secondary()) && object.Equals(o.Tertiary(), Tertiary());
    }

    public override int GetHashCode()
    {
        // Null angles add nothing, so an empty group hashes to 0. Equal hashes cancel: identical
        // primary and secondary angles leave only the tertiary hash.
        int result = 0;
        if (Primary() != null)
            result ^= Primary().GetHashCode();
        if (Secondary() != null)
            result ^= Secondary().GetHashCode();
        if (Tertiary() != null)
            result ^= Tertiary().GetHashCode();
        return result;
    }

    internal ParameterGroup Clone()
    {
        // The memberwise copy shares the angles, so each non-null angle is replaced by its own
        // Clone() result.
        ParameterGroup result = (ParameterGroup)this.MemberwiseClone();
        if (mPrimary != null)
            result.mPrimary = mPrimary.Clone();
        if (mSecondary != null)
            result.mSecondary = mSecondary.Clone();
        if (mTertiary != null)
            result.mTertiary = mTertiary.Clone();
        return result;
    }

    internal Angle Primary()
    {
        return mPrimary;
    }

    internal void SetPrimary(Angle value)
    {
        mPrimary = value;
    }

    internal Angle Secondary()
    {
        return mSecondary;
    }

    internal void SetSecondary(Angle value)
    {
        mSecondary = value;
    }

    internal Angle Tertiary()
    {
        return mTertiary;
    }

    internal void SetTertiary(Angle value)
    {
        mTertiary = value;
    }
}
