/// <summary>
/// Holds thirteen image settings that the constructor sets once through private setters and exposes
/// through internal getters; the class is sealed, and nothing else writes its fields. No value is
/// checked, so zero or negative sizes are stored as given. The constructor takes mode before gamma,
/// but it sets gamma first. ToString prints gamma, palette, mode, transform, source, target,
/// threshold, scale, offset, profile, format, width and height in that order. It puts one
/// resource-string separator between neighbours and none at either end, and the float values use
/// the current culture's formatting.
/// </summary>
internal sealed class PixelSettings
{
	private AnchorPosition palette;

	private float gamma;

	private LineJoinStyle transform;

	private LineCap3 source;

	private LineCap3 target;

	private float threshold;

	private int mode;

	private float scale;

	private float offset;

	private ArcStyle profile;

	private LineDashStyle format;

	private int width;

	private int height;

	internal PixelSettings(int mode, float gamma, AnchorPosition palette, LineJoinStyle transform, LineCap3 source, LineCap3 target, float threshold, float scale, float offset, ArcStyle profile, LineDashStyle format, int width, int height)
	{
		SetGamma(gamma);
		SetPalette(palette);
		SetMode(mode);
		SetTransform(transform);
		SetSource(source);
		SetTarget(target);
		SetThreshold(threshold);
		SetScale(scale);
		SetOffset(offset);
		SetProfile(profile);
		SetFormat(format);
		SetWidth(width);
		SetHeight(height);
	}

	internal AnchorPosition GetPalette()
	{
		return palette;
	}

	private void SetPalette(AnchorPosition value)
	{
		palette = value;
	}

	internal float GetGamma()
	{
		return gamma;
	}

	private void SetGamma(float value)
	{
		gamma = value;
	}

	internal LineJoinStyle GetTransform()
	{
		return transform;
	}

	private void SetTransform(LineJoinStyle value)
	{
		transform = value;
	}

	internal LineCap3 GetSource()
	{
		return source;
	}

	private void SetSource(LineCap3 value)
	{
		source = value;
	}

	internal LineCap3 GetTarget()
	{
		return target;
	}

	private void SetTarget(LineCap3 value)
	{
		target = value;
	}

	internal float GetThreshold()
	{
		return threshold;
	}

	private void SetThreshold(float value)
	{
		threshold = value;
	}

	internal int GetMode()
	{
		return mode;
	}

	private void SetMode(int value)
	{
		mode = value;
	}

	internal float GetScale()
	{
		return scale;
	}

	private void SetScale(float value)
	{
		scale = value;
	}

	internal float GetOffset()
	{
		return offset;
	}

	private void SetOffset(float value)
	{
		offset = value;
	}

	internal ArcStyle GetProfile()
	{
		return profile;
	}

	private void SetProfile(ArcStyle value)
	{
		profile = value;
	}

	internal LineDashStyle GetFormat()
	{
		return format;
	}

	private void SetFormat(LineDashStyle value)
	{
		format = value;
	}

	internal int GetWidth()
	{
		return width;
	}

	private void SetWidth(int value)
	{
		width = value;
	}

	internal int GetHeight()
	{
		return height;
	}

	private void SetHeight(int value)
	{
		height = value;
	}

	public override string ToString()
	{
		string text = GetGamma().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetPalette().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetMode().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetTransform().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetSource().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetTarget().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetThreshold().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetScale().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetOffset().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetProfile().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetFormat().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetWidth().ToString();
		text += ResourceStrings2.GetString(-923315047);
		text += GetHeight().ToString();
		return text;
	}
}
