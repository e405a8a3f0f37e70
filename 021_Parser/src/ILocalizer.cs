/*
 * Contract that looks up localized strings by key, optionally for an explicit CultureInfo.
 */
using System.Globalization;

internal interface ILocalizer
{
    string Localize(string key);
    string LocalizeWithCulture(string key, CultureInfo culture);
}
