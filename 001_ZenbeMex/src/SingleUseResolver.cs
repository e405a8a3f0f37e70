/// <summary>
/// Returns its option only for a matching display name. The first match just marks it used; later
/// matches call Activate and return it when allowRepeat is set, and otherwise return null.
/// </summary>
internal sealed class SingleUseResolver : ResolverBase
{
    private bool used;
    private readonly IOptionSet option;
    private readonly bool allowRepeat;

    internal SingleUseResolver(IOptionSet option, bool allowRepeat)
    {
        this.option = option;
        this.allowRepeat = allowRepeat;
    }

    protected override IOptionSet ResolveOnce(string title, bool flag)
    {
        if (!StringHelper.AreEqual(title, this.option.DisplayName))
            return null;

        if (!this.used)
            this.used = true;
        else if (this.allowRepeat)
            this.option.Activate();
        else
            return null;

        return this.option;
    }
}
