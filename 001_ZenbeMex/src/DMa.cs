/// <summary>
/// Holds a primary and a secondary VIa, a flag, a parent link and an anchor mark. g and i return
/// the primary, and h returns the secondary, only when that value is non-null and does not match,
/// by f().e, the value it is compared against. The primary is compared with the nearest anchored
/// ancestor's primary; the secondary is compared with this node's primary.
/// </summary>
internal sealed class DMa
{
    private readonly VIa primary;
    private readonly VIa secondary;
    private readonly bool flag;
    private readonly DMa parent;
    private readonly bool isAnchor;

    internal DMa(VIa primary, VIa secondary, bool flag, DMa parent, bool isAnchor)
    {
        this.primary = primary;
        this.flag = flag;
        this.parent = parent;
        this.isAnchor = isAnchor;
        this.secondary = secondary;
    }

    /// <summary>
    /// Shared instance returned by r(): both values are null, and the flag and anchor mark are both
    /// true.
    /// </summary>
    private static readonly DMa empty = new DMa(null, null, true, null, true);

    internal UIa g()
    {
        if (m() || n())
        {
            return null;
        }
        return k();
    }

    internal UIa h()
    {
        if (o() || p())
        {
            return null;
        }
        return l();
    }

    internal UIa i()
    {
        if (m() || n())
        {
            return null;
        }
        return k();
    }

    /// <summary>
    /// The search starts at parent, not this node, and returns the first anchored ancestor's
    /// primary even when that primary is null.
    /// </summary>
    private VIa FindInheritedPrimary()
    {
        
        for (DMa current = parent; current != null; current = current.parent)
        {
           if (current.isAnchor) return current.k();
        }
        return null;
    }

    internal bool m()
    {
        return k() == null;
    }

    internal bool n()
    {
        VIa inherited = FindInheritedPrimary();
        // A null primary with a non-null inherited value gives false, so g still returns null
        // through m().
        return k() == null && inherited == null || k() != null && inherited != null && k().f().e(inherited.f());
    }

    internal bool o()
    {
        return l() == null;
    }

    internal bool p()
    {
        return !o() && !m() && k().f().e(l().f());
    }

    internal VIa k()
    {
        return primary;
    }

    internal VIa l()
    {
        return secondary;
    }

    internal bool q()
    {
        return flag;
    }

    internal static DMa r()
    {
        return empty;
    }
}
