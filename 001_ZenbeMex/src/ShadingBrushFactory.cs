/// <summary>
/// Turns a shading description into a drawing shape. CreateShadedRect builds a rectangle shape over
/// the bounds and passes the brush from CreateBrush to SetStroke; ApplyShading adds that shape to a
/// GraphicsRecorder. CreateBrush returns a hatch brush for textures that CharacterScripts.awee
/// accepts. Otherwise it returns a ShadingEffect that blends the two colors by a percentage taken
/// from the texture.
/// </summary>
internal static class ShadingBrushFactory {
	internal static DrawingShape CreateShadedRect(System.Drawing.RectangleF bounds, ZenbeMex.Shading shading) {
		// Empty bounds, or a shading that firm() rejects, give null, which ApplyShading then
		// skips.
		if (bounds.IsEmpty || !shading.firm()) {
			return null;
		}
		DrawingShape shape = DrawingShape.ciot(bounds);
		shape.SetStroke(CreateBrush(shading));
		return shape;
	}

	internal static void ApplyShading(System.Drawing.RectangleF bounds, ZenbeMex.Shading shading, GraphicsRecorder recorder) {
		LayoutNode2 node = CreateShadedRect(bounds, shading);
		if (node != null) {
			recorder.AddChild(node);
		}
	}

	private static AnchorResult CreateBrush(ZenbeMex.Shading shading) {
		ColorValue firstColor = ColorStack.ecjt(shading.firf());
		ColorValue secondColor = ColorStack.ecju(shading.firg());
		ZenbeMex.TextureIndex texture = shading.Texture;
		// No brush when the first color passes azhc and the texture is Nil or None.
		// CreateShadedRect still returns a shape in that case, with null passed to SetStroke.
		if (firstColor.azhc() && (texture == ZenbeMex.TextureIndex.TextureNil || texture == ZenbeMex.TextureIndex.TextureNone)) {
			return null;
		}
		if (CharacterScripts.awee(texture)) {
			return new HatchBrush(ToHatchStyle(texture), secondColor, firstColor);
		}
		// The percentage depends on the texture alone and sets how the second color mixes with the
		// first.
		double percent = CharacterScripts.awec(shading.Texture);
		return new ShadingEffect(CharacterScripts.awec(secondColor, firstColor, percent));
	}

	private static System.Drawing.Drawing2D.HatchStyle ToHatchStyle(ZenbeMex.TextureIndex texture) {
		// Twelve named textures map to hatch styles; any other value falls back to Horizontal.
		switch (texture) {
		case ZenbeMex.TextureIndex.TextureCross:
			return System.Drawing.Drawing2D.HatchStyle.SmallGrid;
		case ZenbeMex.TextureIndex.TextureDarkCross:
			return System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard;
		case ZenbeMex.TextureIndex.TextureDarkDiagonalCross:
			return System.Drawing.Drawing2D.HatchStyle.Trellis;
		case ZenbeMex.TextureIndex.TextureDarkDiagonalDown:
			return System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal;
		case ZenbeMex.TextureIndex.TextureDarkDiagonalUp:
			return System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal;
		case ZenbeMex.TextureIndex.TextureDarkHorizontal:
			return System.Drawing.Drawing2D.HatchStyle.DarkHorizontal;
		case ZenbeMex.TextureIndex.TextureDarkVertical:
			return System.Drawing.Drawing2D.HatchStyle.DarkVertical;
		case ZenbeMex.TextureIndex.TextureDiagonalCross:
			return System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond;
		case ZenbeMex.TextureIndex.TextureDiagonalDown:
			return System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal;
		case ZenbeMex.TextureIndex.TextureDiagonalUp:
			return System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal;
		case ZenbeMex.TextureIndex.TextureHorizontal:
			return System.Drawing.Drawing2D.HatchStyle.LightHorizontal;
		case ZenbeMex.TextureIndex.TextureVertical:
			return System.Drawing.Drawing2D.HatchStyle.LightVertical;
		default:
			return System.Drawing.Drawing2D.HatchStyle.Horizontal;
		}
	}
}
