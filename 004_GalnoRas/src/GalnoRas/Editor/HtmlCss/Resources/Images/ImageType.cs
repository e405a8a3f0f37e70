/*
 * A closed set of image formats, each held as a private one-byte code and exposed through a static
 * property. Parallel switches on that code derive a display name, a file extension and a MIME
 * string. Raster formats use codes 0 to 6 and vector formats use 138 to 140, so IsVector is a test
 * of the top bit. The two parse methods map a file name or MIME string back to a static value by
 * comparing against those same getters plus a few aliases, and fall back to Undefined. Because
 * code 0 is Undefined, default(ImageType) equals Undefined.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.HtmlCss.Resources.Images;

[ComVisible(false)]
[DebuggerDisplay("{FormalName}")]
public struct ImageType : IEquatable<ImageType>, IResourceType
{
	/// <summary>
	/// Only the private constructor sets this field, and each static value passes one of the ten
	/// codes the switches handle, so no static value reaches their default branches.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte typeCode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType undefinedType = new ImageType(0);

	public static ImageType Undefined => undefinedType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType jpegType = new ImageType(1);

	public static ImageType Jpeg => jpegType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType pngType = new ImageType(2);

	public static ImageType Png => pngType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType bmpType = new ImageType(3);

	public static ImageType Bmp => bmpType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType gifType = new ImageType(4);

	public static ImageType Gif => gifType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType tiffType = new ImageType(5);

	public static ImageType Tiff => tiffType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType iconType = new ImageType(6);

	public static ImageType Icon => iconType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType svgType = new ImageType(138);

	public static ImageType Svg => svgType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType wmfType = new ImageType(139);

	public static ImageType Wmf => wmfType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType emfType = new ImageType(140);

	public static ImageType Emf => emfType;

	public string FormalName
	{
		get
		{
			switch (typeCode)
			{
			case 0:
				return "Undefined";
			case 1:
				return "JPEG";
			case 2:
				return "PNG";
			case 3:
				return "BMP";
			case 4:
				return "GIF";
			case 5:
				return "TIFF";
			case 6:
				return "Icon";
			case 138:
				return "SVG";
			case 139:
				return "WMF";
			case 140:
				return "EMF";
			default:
				throw new InvalidEnumArgumentException();
			}
		}
	}

	private ImageType(byte code)
	{
		typeCode = code;
	}

	public bool IsVector
	{
		get
		{
			// Shifting a byte right by 7 leaves only its top bit: 138 >> 7 is 1, so the type
			// counts as vector, while 6 >> 7 is 0.
			if (typeCode >> 7 != 1)
			{
				return false;
			}
			return true;
		}
	}

	public string FileExtension
	{
		get
		{
			switch (typeCode)
			{
			case 0:
				return "undefined";
			case 1:
				return "jpeg";
			case 2:
				return "png";
			case 3:
				return "bmp";
			case 4:
				return "gif";
			case 5:
				return "tiff";
			case 6:
				return "ico";
			case 138:
				return "svg";
			case 139:
				return "wmf";
			case 140:
				return "emf";
			default:
				throw new InvalidEnumArgumentException();
			}
		}
	}

	public override string ToString()
	{
		return FormalName;
	}

	public string MimeCode
	{
		get
		{
			switch (typeCode)
			{
			case 0:
				return "undefined";
			case 1:
				return "image/jpeg";
			case 2:
				return "image/png";
			case 3:
				return "image/bmp";
			case 4:
				return "image/gif";
			case 5:
				return "image/tiff";
			case 6:
				return "image/x-icon";
			case 138:
				return "image/svg+xml";
			case 139:
				return "image/x-wmf";
			case 140:
				return "image/x-emf";
			default:
				throw new InvalidEnumArgumentException();
			}
		}
	}

	public bool Equals(ImageType other)
	{
		return typeCode == other.typeCode;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is ImageType))
		{
			return false;
		}
		return Equals((ImageType)obj);
	}

	/// <summary>
	/// Compares codes directly, matching Equals(ImageType). A boxed value compared through
	/// Equals(object) gives the same answer.
	/// </summary>
	public static bool operator ==(ImageType first, ImageType second)
	{
		return first.typeCode == second.typeCode;
	}

	public static bool operator !=(ImageType first, ImageType second)
	{
		return !(first.typeCode == second.typeCode);
	}

	public override int GetHashCode()
	{
		return typeCode.GetHashCode();
	}

	/// <summary>
	/// When the argument has an extension, only that extension is used; otherwise the whole
	/// argument is, so both "photo.JPG" and "jpg" give Jpeg. The text then has leading dots
	/// removed, is lowercased and trimmed, and is tested against each type's FileExtension. The
	/// aliases jpg, icon, x-icon, tif and emz are also accepted. Any other text gives Undefined.
	/// </summary>
	public static ImageType ParseFromFilenameWithExtension(string filename)
	{
		if (filename == null)
		{
			throw new ArgumentNullException("filename");
		}
		string text = Path.GetExtension(filename);
		if (text == string.Empty)
		{
			text = filename;
		}
		text = text.TrimStart('.').ToLowerInvariant().Trim();
		if (text.Equals(Jpeg.FileExtension) || text.Equals("jpg"))
		{
			return Jpeg;
		}
		if (text.Equals(Png.FileExtension))
		{
			return Png;
		}
		if (text.Equals(Bmp.FileExtension))
		{
			return Bmp;
		}
		if (text.Equals(Gif.FileExtension))
		{
			return Gif;
		}
		if (text.Equals(Icon.FileExtension) || text.Equals("icon") || text.Equals("x-icon"))
		{
			return Icon;
		}
		if (text.Equals(Svg.FileExtension))
		{
			return Svg;
		}
		if (text.Equals(Wmf.FileExtension) || text.Equals("wmf"))
		{
			return Wmf;
		}
		if (text.Equals(Tiff.FileExtension) || text.Equals("tif"))
		{
			return Tiff;
		}
		if (text.Equals(Emf.FileExtension) || text.Equals("emz"))
		{
			return Emf;
		}
		return Undefined;
	}

	/// <summary>
	/// Matching is exact after trimming and lowercasing, so " IMAGE/PNG " gives Png. A variant such
	/// as "image/jpg", or a MIME string carrying parameters, gives Undefined.
	/// </summary>
	public static ImageType ParseFromMime(string mimeCode)
	{
		if (mimeCode == null)
		{
			throw new ArgumentNullException("mimeCode");
		}
		mimeCode = mimeCode.Trim().ToLowerInvariant();
		if (mimeCode.Equals(Jpeg.MimeCode))
		{
			return Jpeg;
		}
		if (mimeCode.Equals(Png.MimeCode))
		{
			return Png;
		}
		if (mimeCode.Equals(Bmp.MimeCode))
		{
			return Bmp;
		}
		if (mimeCode.Equals(Gif.MimeCode))
		{
			return Gif;
		}
		if (mimeCode.Equals(Icon.MimeCode))
		{
			return Icon;
		}
		if (mimeCode.Equals(Svg.MimeCode))
		{
			return Svg;
		}
		if (mimeCode.Equals(Wmf.MimeCode))
		{
			return Wmf;
		}
		if (mimeCode.Equals(Emf.MimeCode))
		{
			return Emf;
		}
		if (mimeCode.Equals(Tiff.MimeCode))
		{
			return Tiff;
		}
		return Undefined;
	}
}
