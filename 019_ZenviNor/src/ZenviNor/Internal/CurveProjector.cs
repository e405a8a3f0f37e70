/*
 * Moves a color onto a curve supplied by a CurveFilter. The first three values are read as Lab and
 * converted to LCh. Hue is kept, while lightness and chroma are replaced by the nearest of 5000
 * sampled curve points. The result is converted back and overwrites the array.
 */
using System;

namespace ZenviNor.Internal
{
  internal sealed class CurveProjector : IFloatTransformer
  {
    public void Transform(
      float[] values,
      FloatArrayPredicate isUnchanged,
      CurveFilter filter)
    {
      // A true predicate returns before the null check, so a null filter throws only when work is
      // needed.
      if (isUnchanged(values))
        return;
      if (filter == null)
        throw new ArgumentNullException(ResourceStrings2.GetString(-923704486));
      float[] lab = new float[3];
      Array.Copy((Array) values, (Array) lab, lab.Length);
      ColorSpaceConverter2.DenormalizeLabFromBytes(lab);
      float[] lch = ColorSpaceConverter2.LabToLch(lab);
      float lightness = lch[0];
      float chroma = lch[1];
      float hue = lch[2];
      float bestLightness = 7000f;
      float bestChroma = 7000f;
      // Samples start at Z and stop one step short of W. With Z = 0 and W = 100 the step is 0.02,
      // and the last sample is 99.98.
      float step = (filter.GetW() - filter.GetZ()) / 5000f;
      float minDistance = 7000f;
      float current = filter.GetZ();
      for (int index = 0; index < 5000; ++index)
      {
        float length = filter.__n444f61186d6dbed7d53d6a03(hue, current);
        float distance = (float) Math.Sqrt((double) ((current - lightness) * (current - lightness) + (length - chroma) * (length - chroma)));
        if (distance < minDistance)
        {
          minDistance = distance;
          bestLightness = current;
          bestChroma = length;
        }
        current += step;
      }
      lch[0] = bestLightness;
      lch[1] = bestChroma;
      lch[2] = hue;
      float[] result = ColorSpaceConverter2.LchToLab(lch);
      ColorSpaceConverter2.NormalizeLabForBytes(result);
      Array.Copy((Array) result, (Array) values, result.Length);
    }
  }
}
