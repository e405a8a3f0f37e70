/*
 * Writes a shading's resolved colour under the "windowText" key of the target, picking by texture
 * between the shading's two colours or a blend of them.
 */
using ZenbeMex;

internal static class ShadingColorWriter
{
  internal static void WriteTextColor(Shading shading, MC3 target)
  {
    // Null shadings and ones whose T() is false write nothing.
    if (shading == null || !shading.T())
      return;
    target.O("windowText", ShadingColorWriter.ResolveColor(shading));
  }

  private static ue ResolveColor(Shading shading)
  {
    TextureIndex texture = shading.Texture;
    switch (texture)
    {
      // None and Nil both fall back to the I() colour.
      case TextureIndex.TextureNone:
        return shading.I();
      case TextureIndex.TextureSolid:
        return shading.V();
      case TextureIndex.TextureNil:
        return shading.I();
      default:
        double percent = yCB.E(shading.Texture);
        // When I() reports vr(), the ue.aK colour stands in as the blend background.
        ue background = shading.I().vr() ? ue.aK : shading.I();
        return yCB.C(shading.V(), background, percent);
    }
  }
}
