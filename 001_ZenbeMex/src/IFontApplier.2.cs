/*
 * Applies a Font to the given text for one ScriptKind.
 */
using ZenbeMex;

internal interface IFontApplier
{
    void ApplyFont(string text, Font font, ScriptKind script);
}
