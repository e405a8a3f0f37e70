/*
 * Comparison container with identity adding get/set pairs for font name, colour, background, font
 * size and indent. All of them are strings, size and indent included.
 */
using System.Collections;

internal interface IStyledParagraphNode : IComparisonContainer, IComparisonNode, IEnumerable, IIdentifiable
{
    string GetFontName();

    void SetFontName(string value);

    string GetColor();

    void SetColor(string value);

    string GetBackground();

    void SetBackground(string value);

    string GetFontSize();

    void SetFontSize(string value);

    string GetIndent();

    void SetIndent(string value);
}
