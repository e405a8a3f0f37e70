/// <summary>
/// Style info extended with getters for description, caption, hint, alias, label and tooltip
/// strings.
/// </summary>
interface ILocalizedEntity : IStyleInfo
{
    /// <summary>
    /// The description.
    /// </summary>
    string GetDescription();

    string GetCaption();

    string GetHint();

    string GetAlias();

    string GetLabel();

    string GetTooltip();
}
