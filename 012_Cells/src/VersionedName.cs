/// <summary>
/// Name with an optional version suffix. fullName joins the name and the suffix, and version is the
/// suffix parsed as an integer, or -1. Equality and hashing use only fullName together with the
/// base identity, so the split point doesn't matter.
/// </summary>
internal sealed class VersionedName : CollectionItem2 {
    private readonly string fullName;
    private readonly string baseName;
    private readonly string suffix;
    private readonly int version;

    internal VersionedName(string name) : base(IdentityKind.Default)
    {
        if (name == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-187773911));
        }

        fullName = name;
        baseName = name;
        suffix = null;
        // With the one-argument form, HasSuffix is false and GetVersion returns -1.
        version = -1;
    }

    internal VersionedName(string name, string versionText) : base(IdentityKind.Default)
    {
        if (name == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-187773902));
        }

        if (versionText == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-187773945));
        }

        // ("Font", "2") gives fullName "Font2" and version 2. ("Font", "b") gives version -1, but
        // HasSuffix is still true.
        fullName = name + versionText;
        baseName = name;
        suffix = versionText;

        int parsed;
        // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " -3" parses
        // to -3. Text that overflows int fails and leaves -1.
        if (int.TryParse(versionText, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out parsed))
        {
            version = parsed;
            return;
        }

        version = -1;
    }

    internal string GetFullName()
    {
        return fullName;
    }

    internal string GetBaseName()
    {
        return baseName;
    }

    internal bool HasSuffix()
    {
        return suffix != null;
    }

    internal string GetSuffix()
    {
        return suffix;
    }

    internal int GetVersion()
    {
        return version;
    }

    public override string ToString()
    {
        return StringPool.Lookup(-187800408) + fullName;
    }

    protected override void Accept(IVisitor visitor)
    {
        visitor.agdk(this);
    }

    protected override bool Equals(object obj)
    {
        VersionedName other = obj as VersionedName;

        if (other != null)
        {
            if (base.Equals(obj))
            {
                // Ordinal comparison, so "Font2" and "font2" differ. ("Font1", "2") equals
                // ("Font", "12") because both have fullName "Font12".
                return fullName.Equals(other.fullName, System.StringComparison.Ordinal);
            }
        }

        return false;
    }

    protected override int GetHashCode()
    {
        int hash = base.GetHashCode();
        // Built from the same fullName that Equals compares, so equal objects hash the same.
        return HashCombiner.Combine2(hash, (object)fullName);
    }
}
