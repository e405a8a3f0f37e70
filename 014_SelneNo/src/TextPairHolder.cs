/// <summary>
/// Holds two replaceable StringProperty values, both created with group code Cad090; the setters
/// swap the whole property object.
/// </summary>
[TagAttribute]
internal sealed class TextPairHolder
{
    private StringProperty _primaryText;
    private StringProperty _secondaryText;

    public TextPairHolder()
    {
        this._primaryText = new StringProperty(CadGroupCode.Cad090);
        this._secondaryText = new StringProperty(CadGroupCode.Cad090);
    }

    public StringProperty GetPrimaryText() => this._primaryText;
    public void SetPrimaryText(StringProperty value) => this._primaryText = value;
    public StringProperty GetSecondaryText() => this._secondaryText;
    public void SetSecondaryText(StringProperty value) => this._secondaryText = value;
}
