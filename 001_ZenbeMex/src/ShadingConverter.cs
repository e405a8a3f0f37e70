/// <summary>
/// Turns a shading into a single color and writes it as an attribute, skipping shadings that are
/// null or have no visible effect.
/// </summary>
internal static class ShadingConverter
{
    internal static void WriteShading(ZenbeMex.Shading shading, ContextProvider writer)
    {
        // Write shading object only if it has visible effect
        if (shading != null && shading.HasVisibleEffect())
            writer.WriteAttribute(StringTable.Get(1247104974), Convert(shading));
    }

    private static ColorValue Convert(ZenbeMex.Shading shading)
    {
        ZenbeMex.TextureIndex texture = shading.Texture;
        // No texture and the nil texture give the background color, and a solid texture gives the
        // foreground. Any other texture blends the foreground with the background by a ratio that
        // depends on the texture.
        switch (texture)
        {
            case ZenbeMex.TextureIndex.TextureNone:
                return shading.GetBackgroundColorValue();
            case ZenbeMex.TextureIndex.TextureSolid:
                return shading.GetForegroundColorValue();
            case ZenbeMex.TextureIndex.TextureNil:
                return shading.GetBackgroundColorValue();
        }

        double alpha = DocumentHelpers.GetTextureRatio(shading.Texture);

        // An empty background is treated as white for the blend.
        ColorValue backColor = shading.GetBackgroundColorValue().IsEmpty()
                            ? ColorValue.White
                            : shading.GetBackgroundColorValue();

        return DocumentHelpers.BlendColors(shading.GetForegroundColorValue(), backColor, alpha);
    }
}
