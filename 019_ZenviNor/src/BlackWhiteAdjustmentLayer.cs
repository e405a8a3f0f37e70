/*
 * Wraps a black-and-white adjustment layer whose settings all live in one tck resource: the
 * constructor hands the resources to the base, then searches them for that resource, and every
 * getter and setter pair reads or writes it directly. Rendering goes through ApplyToPixels, which
 * records the requested corners, hands the full pixel buffer to a base member, and then replaces
 * each pixel in place with a luminance-weighted gray that keeps its alpha.
 */
using ZenviNor;

/// <summary>
/// Represents the black and white adjustment layer.
/// </summary>
[qcc]
internal sealed class BlackWhiteAdjustmentLayer : PsdImageBase
{
	/// <summary>
	/// Set by FindAdjustmentResource; the search doesn't stop at the first match, so with several
	/// tck resources the last one is kept.
	/// </summary>
	private tck blackWhiteResource;

	internal BlackWhiteAdjustmentLayer(ImageSourceData source, ImageResource[] resources) : base(source, (IColorPalette)null, resources)
	{
		atsa(resources);
		// The search runs only after atsa has received the resources; it throws when no tck is
		// found, so a constructor that returns has always set blackWhiteResource.
		FindAdjustmentResource(resources);
	}

	public int GetReds()
	{
		return blackWhiteResource.dnnc();
	}

	public void SetReds(int value)
	{
		blackWhiteResource.dnnd(value);
	}

	public int GetYellows()
	{
		return blackWhiteResource.dnne();
	}

	public void SetYellows(int value)
	{
		blackWhiteResource.dnnf(value);
	}

	public int GetGreens()
	{
		return blackWhiteResource.dnng();
	}

	public void SetGreens(int value)
	{
		blackWhiteResource.dnnh(value);
	}

	public int GetCyans()
	{
		return blackWhiteResource.dnni();
	}

	public void SetCyans(int value)
	{
		blackWhiteResource.dnnj(value);
	}

	public int GetBlues()
	{
		return blackWhiteResource.dnnk();
	}

	public void SetBlues(int value)
	{
		blackWhiteResource.dnnl(value);
	}

	public int GetMagentas()
	{
		return blackWhiteResource.dnnm();
	}

	public void SetMagentas(int value)
	{
		blackWhiteResource.dnnn(value);
	}

	public bool GetUseTint()
	{
		return blackWhiteResource.dnno();
	}

	public void SetUseTint(bool value)
	{
		blackWhiteResource.dnnp(value);
	}

	public int GetTintColor()
	{
		return blackWhiteResource.dnnq();
	}

	public void SetTintColor(int value)
	{
		blackWhiteResource.dnnr(value);
	}

	public int GetPresetKind()
	{
		return blackWhiteResource.dnns();
	}

	public void SetPresetKind(int value)
	{
		blackWhiteResource.dnnt(value);
	}

	public string GetPresetFileName()
	{
		return blackWhiteResource.dnnu();
	}

	public void SetPresetFileName(string value)
	{
		blackWhiteResource.dnnv(value);
	}

	public double GetTintColorRed()
	{
		return blackWhiteResource.dnnw();
	}

	public void SetTintColorRed(double value)
	{
		blackWhiteResource.dnnx(value);
	}

	public double GetTintColorGreen()
	{
		return blackWhiteResource.dnny();
	}

	public void SetTintColorGreen(double value)
	{
		blackWhiteResource.dnnz(value);
	}

	public double GetTintColorBlue()
	{
		return blackWhiteResource.dnoa();
	}

	public void SetTintColorBlue(double value)
	{
		blackWhiteResource.dnob(value);
	}

	/// <summary>
	/// Converts ARGB pixels to grayscale, keeping their alpha.
	/// </summary>
	/// <param name="pixels">The pixels.</param>
	internal static void ConvertToGrayscale(int[] pixels)
	{
		for (int i = 0; i < pixels.Length; i++)
		{
			byte r, g, b, a;
			ColorSpaceConverter.brgv(pixels[i], out r, out g, out b, out a);
			// The weights sum to 1, so the result stays within 0 to 255; for example r=255, g=0,
			// b=0 gives 54.213, which the cast truncates to 54.
			byte gray = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);
			pixels[i] = ColorSpaceConverter.brhc(gray, gray, gray, a);
		}
	}

	/// <inheritdoc/>
	internal override vug<int[], Rectangle> ApplyToPixels(Rectangle bounds, int[] pixels, Point topLeft, Point bottomRight)
	{
		atst(bottomRight.X);
		atsp(topLeft.X);
		atsn(topLeft.Y);
		atsr(bottomRight.Y);
		// The rectangle is placed at the origin with the size of bounds, so the array is treated
		// as covering bounds alone; the grayscale pass then rewrites that same array, and the
		// result pairs it with the original bounds.
		__n6c77487a02de417aca7d6829(new Rectangle(0, 0, bounds.Width, bounds.Height), pixels);
		ConvertToGrayscale(pixels);
		vug<int[], Rectangle> result = new vug<int[], Rectangle>(pixels, bounds);
		return result;
	}

	private void FindAdjustmentResource(ImageResource[] resources)
	{
		foreach (ImageResource resource in resources)
		{
			if (resource is tck adjustmentResource)
			{
				blackWhiteResource = adjustmentResource;
			}
		}
		if (blackWhiteResource == null)
		{
			// The base constructor has already run and the caller never receives this instance, so
			// it is disposed here before the exception leaves.
			Dispose();
			throw new UnsupportedColorModeException(ResourceStrings.ytj(1778439542));
		}
	}
}
