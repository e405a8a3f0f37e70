/*
 * Stroke alignment stored as a short, with Inside 0, Center 1 and Outside 2.
 */
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.Fonts;
using SelneNo.Fonts.FontForge;
using SelneNo.IO;
using SelneNo.Extensions;

[TagAttribute]
internal enum StrokeAlignment : short
{
    Inside,
    
    Center,
    
    Outside
}
