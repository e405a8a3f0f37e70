/*
 * A CSS font rule that exposes six name strings: primary, secondary, tertiary, alias, display
 * label and full name.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.IO;

internal interface INamedResource : CssFontRule, ICssRule
{
    string GetPrimaryName();

    string GetSecondaryName();

    string GetTertiaryName();

    string GetAlias();

    string GetDisplayLabel();

    string GetFullName();
}
