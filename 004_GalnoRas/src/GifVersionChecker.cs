/*
 * Groups three helpers: a check of a GIF version string, a builder of per-page sizes for a loaded
 * image, and RelativeBounds, which holds a fractional offset for each of the four edges of a box.
 * RelativeBounds moves the edges of a page rectangle inward for positive offsets and outward for
 * negative ones. It can also map an expanded box back to its inner area, and it crops decoded
 * image bytes using its integer form.
 */
using System.Drawing;

internal sealed class GifVersionChecker
{
	private readonly string _version;
	public GifVersionChecker(string version)
	{
		_version = version;
	}
	/// <summary>
	/// "89a" passes at once; otherwise the first two characters must parse as an integer, so a
	/// version shorter than two characters or with non-digits there throws instead of returning
	/// false.
	/// </summary>
	public bool IsSupportedVersion()
	{
		if (_version == "89a")
		{
			return true;
		}
		var majorPart = int.Parse(_version.Substring(0, 2));
		// With major 89 the third character must be lowercase: "89b" passes, "89A" fails, and a
		// bare "89" reads '\0' and fails.
		if (majorPart == 89)
		{
			char minorPart = _version.Length >= 3 ? _version[2] : '\0';
			if (char.IsLower(minorPart))
			{
				return true;
			}
			return false;
		}
		// Higher majors such as "90" pass, and so does "00"; any other major below 89, for example
		// "87a", fails.
		if (majorPart > 89)
		{
			return true;
		}
		if (majorPart == 0)
		{
			return true;
		}
		return false;
	}
}

internal sealed class ImageDocumentInfoLoader : TypeCache<ImageDocumentInfoLoader>, IDocumentInfoProvider
{
	/// <summary>
	/// Checks for TIFF, then CDR, then CMX, and adds one page per frame or page with a zero-based
	/// index; any other image becomes one page of its own size.
	/// </summary>
	public GalnoRas.Signature.Domain.IDocumentInfo GetDocumentInfo(DocumentInfoProcess process)
	{
		var image = process.GetSource().Content as SelneNo.Image;
		var document = process.CreateDocumentInfo(1);
		var tiff = image as SelneNo.FileFormats.Tiff.TiffImage;
		var cdr = image as SelneNo.FileFormats.Cdr.CdrImage;
		var cmx = image as SelneNo.FileFormats.Cmx.CmxImage;
		int index;
		if (tiff != null)
		{
			document.PageCount = tiff.Frames.Length;
			index = 0;
			foreach (var frame in tiff.Frames)
			{
				document.AddPage(frame.Width, frame.Height, index);
				index++;
			}
		}
		else if (cdr != null)
		{
			document.PageCount = cdr.Pages.Length;
			index = 0;
			foreach (var subImage in cdr.Pages)
			{
				document.AddPage(subImage.Width, subImage.Height, index);
				index++;
			}
		}
		else if (cmx != null)
		{
			document.PageCount = cmx.Pages.Length;
			index = 0;
			foreach (var subImage in cmx.Pages)
			{
				document.AddPage(subImage.Width, subImage.Height, index);
				index++;
			}
		}
		else
		{
			document.PageCount = 1;
			document.AddPage(image.Width, image.Height, 0);
		}
		return document;
	}
}

internal sealed class RelativeBounds
{
	private readonly double _left;
	private readonly double _right;
	private readonly double _top;
	private readonly double _bottom;
	public RelativeBounds(double left, double right, double top, double bottom)
	{
		_left = left;
		_right = right;
		_top = top;
		_bottom = bottom;
	}
	public RectangleF ApplyToRectangleF(RectangleF pageBox)
	{
		// Each fraction is taken of the page width or height, measured inward from its own edge: a
		// 200-wide box at left 0, with left 0.1 and right 0.2, spans 20 to 160.
		var left = pageBox.Left + pageBox.Width * _left;
		var right = pageBox.Left + pageBox.Width * (1.0 - _right);
		var top = pageBox.Top + pageBox.Height * _top;
		var bottom = pageBox.Top + pageBox.Height * (1.0 - _bottom);
		return RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
	}
	public Rectangle ApplyToRectangle(Rectangle pageBox)
	{
		// Negative offsets count as 0 here, so in the integer form the edges never move outward.
		var left = pageBox.Left + pageBox.Width * System.Math.Max(0, _left);
		var right = pageBox.Left + pageBox.Width * (1.0 - System.Math.Max(0, _right));

		var top = pageBox.Top + pageBox.Height * System.Math.Max(0, _top);
		var bottom = pageBox.Top + pageBox.Height * (1.0 - System.Math.Max(0, _bottom));

		return Rectangle.FromLTRB(FloatComparer.RoundToInt(left), FloatComparer.RoundToInt(top), FloatComparer.RoundToInt(right), FloatComparer.RoundToInt(bottom));
	}
	/// <summary>
	/// Only negative offsets move an edge, but the scale takes both offsets of a pair, as the box
	/// spans the whole cropped area. This maps an expanded box back to its inner text area. For
	/// example, left and right of -0.1 give scaleX 1/1.2, so a width of 120 yields left 10 and
	/// right 110.
	/// </summary>
	public RectangleF GetExpandedBounds(RectangleF textBox)
	{
		var scaleX = 1.0 / (1.0 - _left - _right);
		var scaleY = 1.0 / (1.0 - _top - _bottom);

		var dl = -System.Math.Min(0, _left);
		var dr = -System.Math.Min(0, _right);
		var dt = -System.Math.Min(0, _top);
		var db = -System.Math.Min(0, _bottom);

		var left = textBox.Left + textBox.Width * dl * scaleX;
		var right = textBox.Left + textBox.Width * (1.0 - dr * scaleX);

		var top = textBox.Top + textBox.Height * dt * scaleY;
		var bottom = textBox.Top + textBox.Height * (1.0 - db * scaleY);

		return RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
	}
	public BitmapCanvas ApplyToBytes(byte[] imageBytes)
	{
		// The crop box is built from the full decoded size; the source canvas is disposed when the
		// method returns, and the result is whatever Crop returns.
		using (var bitmap = new BitmapCanvas(imageBytes))
		{
			var box = ApplyToRectangle(new Rectangle(0, 0, bitmap.GetWidth(), bitmap.GetHeight()));
			return bitmap.Crop(box);
		}
	}
	public override int GetHashCode()
	{
		// Combines the four edge hashes with different shifts before XOR.
		var hashCode = IntegerHelper.HashOf(_left) >> 1;
		hashCode ^= IntegerHelper.HashOf(_right) << 3;
		hashCode ^= IntegerHelper.HashOf(_top) << 1 ^ IntegerHelper.HashOf(_bottom) >> 3;
		return hashCode;
	}
	public override bool Equals(object obj)
	{
		if (obj == null) { return false; }
		if (ReferenceEquals(this, obj)) { return true; }
		// Requires the exact same runtime type, then compares every edge through
		// FloatComparer.AreEqual.
		if (obj.GetType() != GetType()) { return false; }

		var other = (RelativeBounds)obj;
		if (FloatComparer.AreEqual(_left, other._left) && FloatComparer.AreEqual(_right, other._right)
			&& FloatComparer.AreEqual(_top, other._top))
			return FloatComparer.AreEqual(_bottom, other._bottom);
		return false;
	}
	public bool IsZero()
	{
		// Uses exact comparison, so even a tiny nonzero offset counts as not zero.
		return _left == 0.0 && _right == 0.0 && _top == 0.0 && _bottom == 0.0;
	}
	public bool HasPositiveOffset()
	{
		// The positive and negative checks are independent: bounds with left 0.1 and right -0.1
		// pass both.
		return _left > 0.0 || _right > 0.0 || _top > 0.0 || _bottom > 0.0;
	}
	public bool HasNegativeOffset()
	{
		return _left < 0.0 || _right < 0.0 || _top < 0.0 || _bottom < 0.0;
	}
	public double Left()
	{
		return _left;
	}
	public double Right()
	{
		return _right;
	}
	public double Top()
	{
		return _top;
	}
	public double Bottom()
	{
		return _bottom;
	}
	public static bool IsZeroOrNull(RelativeBounds bounds)
	{
		// A null RelativeBounds is treated the same as one with all four offsets at 0.
		if (bounds == null)
		{
			return true;
		}
		return bounds.IsZero();
	}
}
