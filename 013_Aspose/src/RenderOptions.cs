/// <summary>
/// Mutable holder for interpolation, smoothing, compression, dither and level settings, with plain
/// getters and setters and no validation.
/// </summary>
internal sealed class RenderOptions
{
	private int level;
	private InterpolationMode2 interpolation;
	private SampleMode smoothing;
	private CompressionMode2 compression;
	private AlphaMode dither;

	/// <summary>
	/// Public defaults are bilinear resampling, high-quality sampling, high-speed compression, the
	/// default alpha mode and level 256.
	/// </summary>
	public RenderOptions() : this(InterpolationMode2.BilinearResample, SampleMode.HighQuality, CompressionMode2.HighSpeed, AlphaMode.Default, 256)
	{
	}

	/// <summary>
	/// Omitted arguments take each enum's default value and level 0, unlike the parameterless
	/// constructor, which passes 256; every value goes through its setter.
	/// </summary>
	internal RenderOptions(InterpolationMode2 interpolation, SampleMode smoothing = default(SampleMode), CompressionMode2 compression = default(CompressionMode2), AlphaMode dither = default(AlphaMode), int level = 0)
	{
		SetInterpolation(interpolation);
		SetSmoothing(smoothing);
		SetCompression(compression);
		SetDither(dither);
		SetLevel(level);
	}

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		level = value;
	}

	public InterpolationMode2 GetInterpolation()
	{
		return this.interpolation;
	}

	public void SetInterpolation(InterpolationMode2 value)
	{
		this.interpolation = value;
	}

	public SampleMode GetSmoothing()
	{
		return this.smoothing;
	}

	public void SetSmoothing(SampleMode value)
	{
		this.smoothing = value;
	}

	public CompressionMode2 GetCompression()
	{
		return this.compression;
	}

	public void SetCompression(CompressionMode2 value)
	{
		compression = value;
	}

	public AlphaMode GetDither()
	{
		return this.dither;
	}

	public void SetDither(AlphaMode value)
	{
		dither = value;
	}	
}
