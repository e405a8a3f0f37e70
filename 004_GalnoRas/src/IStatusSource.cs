/// <summary>
/// Reports a busy flag, a CssProperty progress value and a status string.
/// </summary>
internal interface IStatusSource
{
    bool IsBusy();

    CssProperty Progress();

    string Status();
}
