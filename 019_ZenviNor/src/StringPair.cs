/// <summary>
/// Holds two strings and exposes itself through three interfaces, registering those views with an
/// attachable target or dispatcher. Both strings are set by the constructor and can be replaced
/// later through their setters.
/// </summary>
internal sealed class StringPair : IStylable, ITextValue, ITextHolder
{
    private string text2;

    private string text;

    internal StringPair(string first, string second)
    {
        this.SetText2(first);
        this.SetText(second);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetText2()
    {
        string result = this.text2;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetText2(string value)
    {
        this.text2 = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetText()
    {
        string result = this.text;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetText(string value)
    {
        this.text = value;
    }

    /// <summary>
    /// Returns true when either text is null or empty, and false only when both hold text.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsStyled()
    {
        if (string.IsNullOrEmpty(this.GetText2()))
        {
            return true;
        }
        bool result = string.IsNullOrEmpty(this.GetText());
        return result;
    }

    public void ApplyStyle(IAttachable attachable)
    {
        if (attachable == null)
        {
            return;
        }
        attachable.Attach((IStylable)this);
        attachable.Attach((ITextValue)this);
        attachable.Attach((ITextHolder)this);
    }

    /// <summary>
    /// Unlike the IAttachable overload, this dispatches only the ITextValue and ITextHolder views
    /// and leaves out IStylable.
    /// </summary>
    public void ApplyStyle(IVisitorDispatch dispatch)
    {
        if (dispatch == null)
        {
            return;
        }
        dispatch.Dispatch((ITextValue)this);
        dispatch.Dispatch((ITextHolder)this);
    }
}
