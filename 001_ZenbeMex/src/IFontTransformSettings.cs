/// <summary>
/// Read-only font settings: name, family, italic flag, path, data, transformation and converter
/// strings.
/// </summary>
internal interface IFontTransformSettings
{
    string FontName { get; }

    string FontFamily { get; }

    bool IsItalic { get; }

    string FontPath { get; }

    string FontData { get; }

    string XslTransformation { get; }

    string TextConverter { get; }
}
