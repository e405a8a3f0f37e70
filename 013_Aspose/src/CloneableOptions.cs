/// <summary>
/// Extends TH with one extra zA options value, taken from source.d() for a plain TH source or from
/// GetOptions() for another CloneableOptions. Two instances are equal only when their runtime types
/// match, base.d(other) is true and object.Equals holds for both options values. The hash
/// multiplies the base hash by 397 and XORs the options hash, using 0 for null.
/// </summary>
internal sealed class CloneableOptions : TH
{
    private zA options = new zA();

    internal CloneableOptions(TH source) : base(source)
    {
        this.SetOptions(source.d());
    }

    internal CloneableOptions(CloneableOptions source) : base(source)
    {
        this.SetOptions(source.GetOptions());
    }

    internal zA GetOptions()
    {
        return options;
    }

    internal void SetOptions(zA value)
    {
        options = value;
    }

    protected bool IsEqualOptions(CloneableOptions other)
    {
        return base.d(other) && object.Equals(options, other.options);
    }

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

        if (obj.GetType() != base.GetType())
        {
            return false;
        }

        return this.IsEqualOptions((CloneableOptions) obj);
    }

    public override int GetHashCode()
    {
        return unchecked(base.GetHashCode() * 397) ^ (options != null ? options.GetHashCode() : 0);
    }
}
