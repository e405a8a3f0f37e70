/// <summary>
/// Returns an IFontSearch for a given font name.
/// </summary>
internal interface IFontLookup
{
    IFontSearch FindFont(string name);
}
