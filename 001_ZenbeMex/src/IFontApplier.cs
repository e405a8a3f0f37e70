/// <summary>
/// Declares applying a ZenbeMex.Font and a ScriptClass to a string of text.
/// </summary>
internal interface IFontApplier
{
    void ApplyFont(string text, ZenbeMex.Font font, ScriptClass script);
}
