/*
 * Builds FontResource objects of a given size and style around a Font2 from CreateNamedFont. By
 * default CreateNamedFont drops the variant and calls the abstract CreateFont, and a subclass can
 * override it to use the variant.
 */
using System.Drawing;

internal abstract class FontProvider2
{
	#region Public Methods

	public FontResource CreateStyledFont(string name, float size, FontStyle style)
	{
		return CreateNamedStyledFont(name, size, style, (string)null);
	}

	public FontResource CreateStyledFontWith(string name, float size, FontStyle style, c4 format)
	{
		// Passes a null variant, as CreateStyledFont does, but also stores the format in the
		// resource.
		return new FontResource(size, style, CreateNamedFont(name, style, null), format);
	}
	public FontResource CreateNamedStyledFont(string name, float size, FontStyle style, string variant)
	{
		return new FontResource(size, style, CreateNamedFont(name, style, variant));
	}

	public abstract Font2 CreateFont(string fontname, FontStyle style);

	public virtual Font2 CreateNamedFont(string fontname, FontStyle style, string variant)
	{
		return CreateFont(fontname, style);
	}

	#endregion
}
