/// <summary>
/// Holds a label, width, height and alpha flag as get/set pairs with no checks; unset fields keep
/// the defaults null, zero and false.
/// </summary>
[TagAttribute]
internal sealed class ImageHeaderInfo
{
    private string label;

    private int width;

    private int height;

    private bool hasAlpha;

    public string GetLabel() => label;
    public void SetLabel(string value) => label = value;

    public int GetWidth() => width;
    public void SetWidth(int value) => width = value;

    public int GetHeight() => height;
    public void SetHeight(int value) => height = value;

    public bool GetHasAlpha() => hasAlpha;
    public void SetHasAlpha(bool value) => hasAlpha = value;
}
