/// <summary>
/// Declares abstract state and attach members for subclasses and provides a default Clone that
/// makes a shallow MemberwiseClone copy, so reference fields stay shared.
/// </summary>
internal abstract class CloneableBase
{
    public abstract void SetDirty(bool a);

    public abstract bool IsDirty();

    public abstract ErrorList GetStyleNode();

    public abstract void Attach(CertificateData a, ErrorList b);

    public virtual object Clone()
    {
        return MemberwiseClone();
    }
}
