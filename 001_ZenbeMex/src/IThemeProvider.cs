/*
 * Returns a Theme from the ZenbeMex.Themes namespace.
 */
using ZenbeMex.Themes;

internal interface IThemeProvider
{
    Theme GetTheme();
}
