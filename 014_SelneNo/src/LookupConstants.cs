/*
 * Holds fixed label strings and two integer sizes as static readonly fields. SecondaryLabel and
 * TertiaryLabel carry the same text.
 */
using SelneNo.Exif;
using SelneNo.FileFormats.Psd.Layers;
using SelneNo.Sources;
using System.Runtime.CompilerServices;

[Tag]
internal sealed class  LookupConstants
{
    public static readonly string PrimaryLabel = "PRT";
    public static readonly string SecondaryLabel = "8BIM";
    public static readonly string TertiaryLabel = "8BIM";
    public static readonly int AlphabetSize = 26;
    public static readonly int SecondarySize = 11;
}
