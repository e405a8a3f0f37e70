/// <summary>
/// Carries a file name and a modification-time string on top of the ReferenceResolutionException
/// base, which receives the counter state; ToString prints both in bracketed key=value form.
/// </summary>
internal sealed class LabeledPair : ReferenceResolutionException
{
    public string FileName;

    public string ModificationTime;

    public LabeledPair(ICounterState a, string b, string c) : base(a)
    {
        FileName = b;
        ModificationTime = c;
    }

    public override string ToString()
    {
        return "ACON-Drawing [FileName=" + FileName + ", ModificationTime=" + ModificationTime + "]";
    }
}
