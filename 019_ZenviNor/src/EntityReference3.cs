/// <summary>
/// A "#"-named element that holds an integer. IndexOf parses the number from the text after the
/// first two characters, leaving off the last character; for example, a five-character input
/// "ab42c" gives 42. Accept does nothing. ToString writes the separator, "#", the number and then
/// any data text.
/// </summary>
internal sealed class EntityReference3 : DelimitedElement
{
    private int number;

    #region Overrides

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => "#";

    #endregion

    public int Number() => this.number;

    public void SetNumber(int value) { this.number = value; }

    #region Parser Implementation

    #region Overrides

    public override int IndexOf(string value)
    {
        this.SetNumber(int.Parse(value.Substring(2, value.Length - 3)));

        return this.number;
    }

    #endregion

    #endregion

    #region Serializer Implementation

    #region Overrides

    public override void Accept(IDocumentState value)
    {
        return;
    }

    #endregion

    #region ToString Overrides

    public override string ToString()
    {
        string text = NumericFormatBase.TextSeparator;

        text += "#" + this.number.ToString();

        if (this.GetData() != null)
        {
            text += this.GetData().ToString();
        }

        return text;
    }

    #endregion

    #endregion
}
