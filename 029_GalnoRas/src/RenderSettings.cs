/// <summary>
/// Mutable settings holder with an enabled flag, a precision flag and a QuoteStyle page filter;
/// each starts at its type's default until set.
/// </summary>
internal sealed class RenderSettings
{
    private bool isEnabled;
    private QuoteStyle pageFilter;
    private bool isPrecise;

    public RenderSettings() { }

    public bool GetIsEnabled() { return this.isEnabled; }
    public void SetIsEnabled(bool value) { this.isEnabled = value; }

    public QuoteStyle GetPageFilter() { return this.pageFilter; }
    public void SetPageFilter(QuoteStyle value) { this.pageFilter = value; }

    public bool GetIsPrecise() { return this.isPrecise; }
    public void SetIsPrecise(bool value) { this.isPrecise = value; }
}
