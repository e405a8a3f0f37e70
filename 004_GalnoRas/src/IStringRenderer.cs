/// <summary>
/// Renders a string for a view request key and an array of format options.
/// </summary>
internal interface IStringRenderer
{
    string Render(ViewRequestKey key, TextFormatOptions[] options);
}
