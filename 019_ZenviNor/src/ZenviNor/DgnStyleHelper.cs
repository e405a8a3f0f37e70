/*
 * Turns DGN element attributes into drawing values: a line weight divided by 5, and a colour
 * picked according to the rasterization options.
 */
using ZenviNor.FileFormats.Dgn.DgnElements;
using ZenviNor.ImageOptions;

namespace ZenviNor
{
    internal sealed class DgnStyleHelper : CadLineStyleScaler
    {
        internal static double ScaledLineWeight(DgnDrawableEntityBase entity)
        {
            return entity.Metadata.LineWeight / 5;
        }

        internal static ArgbColor3 ResolveDrawColor(int color, DgnBoundsProvider boundsProvider)
        {
            Color drawColor;
            // With UseDrawColor, the element colour is ignored entirely.
            if (boundsProvider.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseDrawColor)
            {
                drawColor = boundsProvider.GetRasterizationOptions().DrawColor;
                return new ArgbColor3(drawColor.ToArgb());
            }

            ArgbColor3 result = new ArgbColor3(color);
            // White on a white background becomes black so it stays visible; white on any other
            // background, or any other colour, is kept.
            if (result == new ArgbColor3(boundsProvider.GetRasterizationOptions().BackgroundColor.ToArgb()) && result == ArgbColor3.White)
            {
                result = ArgbColor3.Black;
            }

            return result;
        }
    }
}
