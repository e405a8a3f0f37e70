/*
 * Magic-wand selection settings: how pixel colours are compared, and whether flood fill spreads to
 * 4 or 8 neighbours.
 */
namespace SelneNo.MagicWand
{
    public enum ColorComparisonMode
    {
        RgbDefault = 0,
        YuvDefault = 1,
        YuvLessLumaSensitive = 2,
        Custom = 3
    }

    public enum FloodFillDirectionalMode
    {
        FourDirectional = 0,
        EightDirectional = 1
    }
}
