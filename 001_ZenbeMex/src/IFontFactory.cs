/*
 * Resolves FontMatch results by name, by file path, or by refining an existing match to a size.
 */
using System.Drawing;

internal interface IFontFactory
{
    FontMatch FindFont(string name, FontStyle style);

    FontMatch CreateFontFromFile(string path, FontStyle style);

    FontMatch FindFont(FontMatch match, int size, bool exact);
}
