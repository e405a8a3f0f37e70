/*
 * Keeps the settings of a text style and turns them into DXF objects. GetChildren builds one
 * ImageObject: line spacing becomes its height, spacing its scale, the three font coordinates its
 * origin, the style name its caption, and the converted color is passed on. SetHandler adds a
 * style code with width factor 1.0 and the primary font name only when the list has no code with
 * the same style name yet.
 */
using System.Collections.Generic;

[Tag]
internal sealed class TextStyleItem : AbstractRecordHandler
{
	private string label;

	private PointD3 font;

	private float lineSpacing;

	private float spacing;

	private ArgbColor color;

	private string styleName;

	private string primaryFontName;

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public PointD3 GetFont()
	{
		return font;
	}

	public void SetFont(PointD3 value)
	{
		font = value;
	}

	public float GetLineSpacing()
	{
		return lineSpacing;
	}

	public void SetLineSpacing(float value)
	{
		lineSpacing = value;
	}

	public float GetSpacing()
	{
		return spacing;
	}

	public void SetSpacing(float value)
	{
		spacing = value;
	}

	public ArgbColor GetColor()
	{
		return color;
	}

	public void SetColor(ArgbColor value)
	{
		color = value;
	}

	public string GetStyleName()
	{
		return styleName;
	}

	public void SetStyleName(string value)
	{
		styleName = value;
	}

	public string GetPrimaryFontName()
	{
		return primaryFontName;
	}

	public void SetPrimaryFontName(string value)
	{
		primaryFontName = value;
	}

	public override List<ITextStyleNode> GetChildren()
	{
		ImageObject imageObject = new ImageObject();
		imageObject.SetHeight(GetLineSpacing());
		imageObject.SetLabel(GetLabel());
		imageObject.SetScale(GetSpacing());
		// GetFont() is called three times, so a null font throws here.
		imageObject.SetOrigin(new Vector3D(GetFont().ayxc(), GetFont().ayxe(), GetFont().ayxg()));
		imageObject.SetCaption(GetStyleName());
		imageObject.__nded5204924ab8aaa67a70da2(ConvertColor(GetColor()).cpbc());
		// The child object gets handle 0 before being returned as the single list entry.
		AssignObjectHandle(imageObject, 0);
		List<ITextStyleNode> result = new List<ITextStyleNode>();
		result.Add((ITextStyleNode)imageObject);
		return result;
	}

	public override int GetFlags()
	{
		return 1;
	}

	public override void SetHandler(DxfCodeList codes)
	{
		foreach (DxfCode code in codes)
		{
			// String equality is ordinal and case-sensitive, so "Arial" and "arial" count as
			// different styles, and two null names count as a match.
			if (code.StyleName == GetStyleName())
			{
				return;
			}
		}
		DxfCode styleCode = new DxfCode();
		styleCode.StyleName = GetStyleName();
		styleCode.WidthFactor = 1.0;
		styleCode.PrimaryFontName = GetPrimaryFontName();
		codes.Add(styleCode);
	}
}
