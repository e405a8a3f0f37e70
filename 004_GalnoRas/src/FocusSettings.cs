/// <summary>
/// Holds focus settings built from a validation code and a manual flag. The stored focus point
/// turns Default into None. IsActive is worked out from the code as passed, before that mapping,
/// and is true only when its integer value lies between 1 and 99. Default is None and not manual.
/// </summary>
sealed class FocusSettings
{
    ValidationCode focusPoint;
    bool manual;
    bool active;

    public FocusSettings(ValidationCode nCode, bool nManual)
    {
        ValidationCode c = nCode == ValidationCode.Default ? ValidationCode.None : nCode;
        this.SetFocusPoint(c);
        this.SetManual(nManual);
        this.SetActive((int)nCode >= 1 && (int)nCode <= 99);
    }

    public static readonly FocusSettings Default = new FocusSettings(ValidationCode.None, false);

    public ValidationCode GetFocusPoint()
    {
        return this.focusPoint;
    }

    private void SetFocusPoint(ValidationCode n)
    {
        this.focusPoint = n;
    }

    public bool IsManual()
    {
        return this.manual;
    }

    private void SetManual(bool n)
    {
        this.manual = n;
    }

    public bool IsActive()
    {
        return this.active;
    }

    private void SetActive(bool n)
    {
        this.active = n;
    }
}
