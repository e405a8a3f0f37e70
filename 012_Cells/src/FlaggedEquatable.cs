/// <summary>
/// Gives cipher parameter types equality based on one boolean fixed at construction: Equals holds
/// only for another FlaggedEquatable with the same flag, whatever its subclass, and the hash
/// follows that flag.
/// </summary>
internal abstract class FlaggedEquatable : CipherParameters
{
    private readonly bool flag;

    protected FlaggedEquatable(bool flag)
    {
        this.flag = flag;
    }

    public bool GetFlag()
    {
        return flag;
    }

    public override bool Equals(object obj)
    {
        FlaggedEquatable other = obj as FlaggedEquatable;
        if (other == null)
        {
            return false;
        }
        return FlagsEqual(other);
    }

    protected bool FlagsEqual(FlaggedEquatable other)
    {
        return flag == other.flag;
    }

    public override int GetHashCode()
    {
        return flag.GetHashCode();
    }
}
