/// <summary>
/// HTML button element.
/// </summary>
internal sealed class ButtonElement : ElementNode4
{
    #region Constants
    /// <summary>
    /// Tag name of a button element.
    /// </summary>
    public const string TagName = "button";
    #endregion

    /// <summary>
    /// Holds Submit until assigned, because Submit is the zero value.
    /// </summary>
    private ButtonElement.ButtonType buttonType;

    private string name;

    private string value;

    private bool isDisabled;

    /// <summary>
    /// Values are explicit from 0 to 2, so renumbering them changes what an unset buttonType field
    /// means.
    /// </summary>
    internal enum ButtonType
    {
        //
        // Summary:
        //     The type of button is submit button.
        Submit = 0,
        //
        // Summary:
        //     The type of button is reset button.
        Reset = 1,
        //
        // Summary:
        //     The type of button is nothing.
        Button = 2
    }
}
