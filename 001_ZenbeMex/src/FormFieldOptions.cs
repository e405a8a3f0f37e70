/// <summary>
/// Carries a text value and four independent flags (enabled, visible, locked and required), each
/// stored and returned exactly as set with no checks; the flags start false and the text starts
/// null until a setter runs.
/// </summary>
internal sealed class FormFieldOptions : OptionsSource2
{
    private string mText;
    private bool mIsEnabled;
    private bool mIsVisible;
    private bool mIsLocked;
    private bool mIsRequired;

    public FormFieldOptions()
    {
    }

    internal string GetText()
    {
        return mText;
    }

    internal void SetText(string text)
    {
        mText = text;
    }

    internal bool IsEnabled()
    {
        return mIsEnabled;
    }

    internal void SetEnabled(bool value)
    {
        mIsEnabled = value;
    }

    internal bool IsVisible()
    {
        return mIsVisible;
    }

    internal void SetVisible(bool value)
    {
        mIsVisible = value;
    }

    internal bool IsLocked()
    {
        return mIsLocked;
    }

    internal void SetLocked(bool value)
    {
        mIsLocked = value;
    }

    internal bool IsRequired()
    {
        return mIsRequired;
    }

    internal void SetRequired(bool value)
    {
        mIsRequired = value;
    }
}
