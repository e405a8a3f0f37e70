/// <summary>
/// Classifies a keyword once at construction: auae sets the auto flag, audh sets the none flag, and
/// any other value caches its GetStringValue text. At most one is set, so GetComputedText returns
/// null for auae and audh.
/// </summary>
internal sealed class KeywordValueInfo : StyleValueBase
{
    private bool isAuto;
    private bool isNone;
    private string computedText;

    private KeywordValueInfo(ValueCodeBase value)
        : base(value)
    {
        if (object.ReferenceEquals(CssValues.CssValueSet.auae, value))
        {
            this.isAuto = true;
            return;
        }
        if (object.ReferenceEquals(CssValues.CssValueSet.audh, value))
        {
            this.isNone = true;
            return;
        }
        this.computedText = this.GetStringValue();
    }

    internal static KeywordValueInfo Create(ValueCodeBase value) => new KeywordValueInfo(value);

    public bool IsAuto() => this.isAuto;

    public bool IsNone() => this.isNone;

    public string GetComputedText() => this.computedText;
}
