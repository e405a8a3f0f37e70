/*
 * Captures a metafile source's type, bounds, resolution and WMF header values once, at
 * construction, and afterwards only returns them. Header fields go through Convert.ToInt16 or
 * ToInt32, which throw OverflowException when a source value does not fit. The status methods
 * return fixed answers except IsModified, which reports whether the source's mmx() result was
 * non-null; EmfPlusHeaderSize and both logical DPI values are always zero.
 */
using System;
using System.Drawing.Imaging;

internal sealed class MetafileDescriptor : IStatusFlags
{
	private readonly bool hasPlaceableHeader;

	private readonly MetafileType type;

	private readonly int emfPlusHeaderSize;

	private readonly MetaHeader header;

	private readonly System.Drawing.Rectangle bounds;

	private readonly float dpiX;

	private readonly float dpiY;

	private readonly int version;

	private readonly int metafileSize;

	private readonly int logicalDpiX;

	private readonly int logicalDpiY;

	public MetafileDescriptor(MetafileSource2 source)
	{
		this.hasPlaceableHeader = source.mmx() != null;
		// The source must also be an ImageFile and a DrawableImage, or these casts throw
		// InvalidCastException.
		this.type = ((ImageFile)source).kOiFd();
		this.emfPlusHeaderSize = 0;
		this.bounds = source.mnb().d();
		this.dpiX = ((DrawableImage)source).xOiFd();
		this.dpiY = ((DrawableImage)source).xOiFv();
		this.version = System.Convert.ToInt32(source.d().hxn());
		// Twice the hxo() value, which the header keeps unscaled in Size; 1000 becomes 2000.
		this.metafileSize = System.Convert.ToInt32(source.d().hxo() * 2u);
		this.logicalDpiX = 0;
		this.logicalDpiY = 0;
		this.header = new MetaHeader
		{
			HeaderSize = System.Convert.ToInt16(source.d().hxm()),
			Size = System.Convert.ToInt32(source.d().hxo()),
			Type = System.Convert.ToInt16(source.d().d()),
			Version = System.Convert.ToInt16(source.d().hxn()),
			MaxRecord = System.Convert.ToInt32(source.d().hxp()),
			NoObjects = System.Convert.ToInt16(source.d().v())
		};
	}

	public MetafileType Type
	{
		get
		{
			return this.type;
		}
	}

	public int EmfPlusHeaderSize
	{
		get
		{
			return this.emfPlusHeaderSize;
		}
	}

	public MetaHeader WmfHeader
	{
		get
		{
			return this.header;
		}
	}

	public System.Drawing.Rectangle Bounds
	{
		get
		{
			return this.bounds;
		}
	}

	public float DpiX
	{
		get
		{
			return this.dpiX;
		}
	}

	public float DpiY
	{
		get
		{
			return this.dpiY;
		}
	}

	public int Version
	{
		get
		{
			return this.version;
		}
	}

	public int MetafileSize
	{
		get
		{
			return this.metafileSize;
		}
	}

	public int LogicalDpiX
	{
		get
		{
			return this.logicalDpiX;
		}
	}

	public int LogicalDpiY
	{
		get
		{
			return this.logicalDpiY;
		}
	}

	public bool IsReady()
	{
		return false;
	}

	public bool IsEnabled()
	{
		return true;
	}

	public bool IsEmfOrEmfPlus()
	{
		return false;
	}

	public bool IsDisplay()
	{
		return false;
	}

	public bool IsModified()
	{
		return this.hasPlaceableHeader;
	}

	public bool IsEmfPlus()
	{
		return false;
	}

	public bool IsEmf()
	{
		return false;
	}

	public bool IsEmfPlusDual()
	{
		return false;
	}
}
