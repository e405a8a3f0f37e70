/// <summary>
/// Holds one IRuleContainer reference that StyleSheet reads and replaces without checks.
/// </summary>
internal sealed class StyleSheetHolder
{
    private IRuleContainer _styleSheet;

    public IRuleContainer StyleSheet
    {
        get
        {
            return this._styleSheet;
        }
        set
        {
            this._styleSheet = value;
        }
    }
}
