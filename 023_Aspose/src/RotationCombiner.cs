/// <summary>
/// Composes two RotateFlip values. If either is RotateNoneFlipNone or Rotate180FlipXY, the other is
/// returned unchanged. Otherwise the two angles are added modulo 360 and each flip flag is XORed,
/// so 270 plus 180 gives 90, and a flip stays set only when exactly one input sets it.
/// </summary>
[MarkerAttribute2]
internal static class RotationCombiner
{
    [MarkerAttribute2]
    public static RotateFlip Combine(RotateFlip first, RotateFlip second)
    {
        if (first == RotateFlip.RotateNoneFlipNone || first == RotateFlip.Rotate180FlipXY)
        {
            return second;
        }
        if (second == RotateFlip.RotateNoneFlipNone || second == RotateFlip.Rotate180FlipXY)
        {
            return first;
        }
        ImageOrientation firstOrientation = new ImageOrientation(first);
        ImageOrientation secondOrientation = new ImageOrientation(second);
        ImageOrientation result = new ImageOrientation(RotateFlip.RotateNoneFlipNone);
        result.SetAngle((firstOrientation.GetAngle() + secondOrientation.GetAngle()) % 360);
        result.SetFlipHorizontal(firstOrientation.GetFlipHorizontal() ^ secondOrientation.GetFlipHorizontal());
        result.SetFlipVertical(firstOrientation.GetFlipVertical() ^ secondOrientation.GetFlipVertical());
        return result.GetOrientation();
    }
}
