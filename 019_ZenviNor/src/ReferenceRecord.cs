/// <summary>
/// Holds a target value alongside its base data. Two records are equal only when they have the same
/// runtime type, the base IsSameAs check passes and the targets compare equal with ==. The hash
/// xors the base hash times 397 with the target converted to int. ToString fills a resource format
/// string with the base text and the target.
/// </summary>
internal sealed class ReferenceRecord : ValueBase3
{
    private PathData2 target;

    internal PathData2 GetTarget()
    {
        return target;
    }

    internal void SetTarget(PathData2 value)
    {
        target = value;
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923736793);
        return string.Format(format, base.ToString(), GetTarget());
    }

    protected bool IsEqualTo(ReferenceRecord other)
    {
        if (!IsSameAs(other)) {
            return false;
        }

        return target == other.target;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) {
            return false;
        }

        if ((object)this == obj) {
            return true;
        }

        if (obj.GetType() != GetType()) {
            return false;
        }

        return IsEqualTo((ReferenceRecord)obj);
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode() * 397;
        return hash ^ (int)target;
    }
}
