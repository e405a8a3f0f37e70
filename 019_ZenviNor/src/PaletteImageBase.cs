using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

/// <summary>
///     Base class for byte array colors quantizers
/// </summary>
internal abstract class PaletteImageBase : ILayerData
{
	#region fields
	private object source;

	private ExportSettings settings;

	private ColorPlane[] planes;

	private List<ColorSegment> lines;
	private Dictionary<ColorPlane, List<ColorSegment>> planeLines;
	private Color?[] pixels;
	private int width, height;

	#endregion

	/// <summary>
	///     Call back function for provided colors
	/// </summary>
	/// <param name="pixels">Colors array</param>
	public abstract void SetTag(object pixels);

	#region constructors
	/// <summary>
	///     Initializes a new instance of the <see cref="PaletteImageBase" /> class.
	/// </summary>
	/// <param name="pixels">The pixels.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="iOp">The settings.</param>
	public PaletteImageBase(object pixels, int w, int h, ExportSettings iOp = null)
	{
		// Size and settings must be set before Initialize runs at the end, because the SetTag
		// override is called from there and reads them.
		this.SetHeight(h);
		this.SetWidth(w);
		this.SetPixels(null);
		this.source = pixels;
		this.planes = null;
		this.lines = null;
		this.planes = null;
		this.planeLines = new Dictionary<ColorPlane, List<ColorSegment>>();
		if (iOp == null)
			this.settings = new ExportSettings();
		else
			this.settings = iOp;

		// Initialize calls the abstract SetTag from the constructor, so a derived class's override
		// runs before that class's own constructor body.
		this.Initialize();
	}

	#endregion

	#region properties

	/// <summary>
	///     Gets the pixels.
	/// </summary>
	/// <returns>The pixels.</returns>
	public Color?[] GetPixels()
	{
		return this.pixels;
	}

	private void SetPixels(Color?[] value)
	{
		this.pixels = value;
	}

	/// <summary>
	///     Gets the source pixels.
	/// </summary>
	/// <returns>The source pixels.</returns>
	public object GetSource()
	{
		return this.source;
	}

	private void SetSource(object value)
	{
		this.source = value;
	}

	/// <summary>
	///     Gets the line list.
	/// </summary>
	/// <value>The line list.</value>
	public List<ColorSegment> GetLayerList()
	{
		return this.lines;
	}

	/// <summary>
	///     Gets the plane lines.
	/// </summary>
	/// <value>The plane lines.</value>
	public Dictionary<ColorPlane, List<ColorSegment>> GetLayerMap()
	{
		return this.planeLines;
	}

	/// <summary>
	///     Gets the width.
	/// </summary>
	/// <value>The width.</value>
	public int GetWidth()
	{
		return this.width;
	}

	private void SetWidth(int value)
	{
		this.width = value;
	}

	/// <summary>
	///     Gets the height.
	/// </summary>
	/// <value>The height.</value>
	public int GetHeight()
	{
		return this.height;
	}

	private void SetHeight(int value)
	{
		this.height = value;
	}

	#endregion

	#region private methodss

	/// <summary>
	///     Inits the new instance.
	/// </summary>
	private void Initialize()
	{
		// SetTag must fill the pixels and planes first; BuildLines reads the planes, ProcessLines
		// the lines and BuildCommands the processed lines, so this order is fixed.
		this.SetTag(this.source);
		this.BuildLines();
		this.ProcessLines();
		this.BuildCommands();
	}

	/// <summary>
	///     Processes all lines of all planes.
	/// </summary>
	private void ProcessLines()
	{
		foreach (var line in this.planeLines)
		{
			foreach (var l in line.Value)
			{
				l.bcxz();
				l.bcyb();
				l.bcyc();
				l.bcyd();
				l.bcyf(this.settings.GetTolerance());
				if (this.settings.GetSmoothing())
					l.bcyh(this.settings.GetScale());
			}
		}
	}

	/// <summary>
	///     Determines and sets the background color for the specified plain.
	/// </summary>
	/// <param name="p">The plain.</param>
	private void DetermineBackground(ColorPlane p)
	{
		var histogram = new Dictionary<Color, int>();

		// Only pixels marked 1 in the plane's mask count, and every one of them must have a
		// colour; a null pixel there throws on Value.
		for (var i = 0; i < p.cytu(); i++)
		{
			if (p.cyto()[i] == 1)
			{
				if (!histogram.ContainsKey(this.pixels[i].Value))
					histogram.Add(this.pixels[i].Value, 1);
				else
					histogram[this.pixels[i].Value]++;
			}
		}

		// An empty plane gets no background; otherwise the most frequent colour wins, and ties
		// follow enumeration order.
		p.cytt(histogram.Count <= 0
			? default(Color?)
			: histogram.OrderByDescending(entry => entry.Value)?.FirstOrDefault().Key);
	}

	/// <summary>
	///     Splits the specified plane into vertical lines
	/// </summary>
	/// <param name="p">The plain.</param>
	/// <returns>The list of lines</returns>
	private List<ColorSegment> SplitPlane(ColorPlane p)
	{
		var f = p.cytj();
		var first = new Point2D7(0, 0);
		var lines = new List<ColorSegment>();

		// The loop runs until no starting point is found; each found segment is removed from the
		// plane so the search does not return it again.
		while (f.cytz(first, ref first))
		{
			var line = f.cyua(this.settings.GetTemplate(), first);
			f.cyub(line);
			// Segments whose size does not exceed the settings level are dropped from both the
			// per-plane list and the overall list.
			if (line.bcww > this.settings.GetLevel())
			{
				this.lines.Add(line);
				lines.Add(line);
			}
		}

		return lines;
	}

	/// <summary>
	///     Gets all lines of colors planes.
	/// </summary>
	private void BuildLines()
	{
		this.lines = new List<ColorSegment>();
		for (var i = 0; i < this.planes.Length; i++)
		{
			// Planes without a colour get no entry in the map, so they produce no lines or
			// commands.
			if (this.planes[i].cyts() != null)
			{
				var colors = this.SplitPlane(this.planes[i]);
				var list = new List<ColorSegment>();
				this.planeLines.Add(this.planes[i], list);
				if (colors != null)
					this.planeLines[this.planes[i]].AddRange(colors);
			}
		}
	}

	/// <summary>
	/// Loads the pixels if sourced from byte array
	/// </summary>
	/// <param name="pixels">The pixels.</param>
	/// <param name="offset">The row stride of the data.</param>
	/// <param name="rowSize">Size of the row content.</param>
	protected void InitializeFromBytes(byte[] pixels, int offset, int rowSize)
	{
		// The context's colour data is computed once and then reused by later images that share
		// these settings.
		if (this.settings.GetContext().bacc == null)
		{
			this.settings.GetContext().bacc = this.settings.GetContext().__nd4013a80ab769a49800c0247(pixels, this.width, this.height, offset);
		}

		this.SetPixels(new Color?[this.width * this.height]);

		// New arrays are already zero-filled, so the loop below only repeats that.
		var planeMask = new byte[this.GetPixels().Length];
		for (var i = 0; i < planeMask.Length; i++)
		{
			planeMask[i] = 0;
		}

		var x = offset;

		var index = 0;
		for (var j = 0; j < this.height; j++)
		{
			for (var i = 0; i < this.width; i++)
			{
				// Each pixel is three bytes in B, G, R order; index moves by the stride once per
				// row, so any padding past width*3 bytes is skipped.
				var currentColor = Color.FromArgb(pixels[i * 3 + 2 + index], pixels[i * 3 + 1 + index], pixels[i * 3 + index]);
				// Colours the context rejects become null, so they end up in no plane.
				if (!this.settings.GetContext().bacd(currentColor))
					this.GetPixels()[this.width * j + i] = null;
				else
					this.GetPixels()[this.width * j + i] = currentColor;
			}
			index += x;
		}

		var cs = new List<Color>();
		var c = ColorQuantizer2.Quantize(this.GetPixels(), this.settings.GetContext().__ncb1f59f1dbda46218ef432e4(), out cs);
		var p = new ColorPlane[cs.Count];
		for (var i = 0; i < p.Length; i++)
		{
			p[i] = new ColorPlane(this.width, this.height);
			p[i].cytp((byte[])planeMask.Clone());
			p[i].cytr(i);
			p[i].cytt(cs[i]);
		}

		// A pixel is marked in every plane whose RGB matches its quantized colour; alpha is
		// ignored in the comparison.
		for (var i = 0; i < c.Length; i++)
		{
			if (c[i] != null)
			{
				for (var k = 0; k < cs.Count; k++)
				{
					if (cs[k].R == c[i].Value.R && cs[k].G == c[i].Value.G && cs[k].B == c[i].Value.B)
					{
						p[k].cyto()[i] = 1;
					}
				}
			}
		}

		this.planes = p;
	}

	/// <summary>
	/// Builds the drawing commands for each line.
	/// </summary>
	private void BuildCommands()
	{
		foreach (var line in this.planeLines)
		{
			if (!line.Value.Any()) continue;
			foreach (var l in line.Value)
			{
				var cmd = new List<EntityRecord6>();
				l.bcxi(cmd);

				// The start point for the first curve is the y value of the last point, so each
				// outline closes on itself.
				var prevY = l.bcwx.bgwg[(l.bcwx.bgwd - 1) * 3 + 2];

				for (var i = 0; i < l.bcwx.bgwd; i++)
				{
					if (l.bcwx.bgwe[i] == 0)
					{
						// A zero flag gives a straight line to point i; any other value gives a
						// curve from the previous point.
						var g = new EntityRecord6(SegmentKind3.Line, l.bcwx.bgwg[i * 3 + 1], l.bcwx.bgwg[i * 3 + 1],
							l.bcwx.bgwg[i * 3 + 2], l.bcwx.bgwg[i * 3 + 2]);
						cmd.Add(g);
					}
					else
					{
						var h = new EntityRecord6(SegmentKind3.Curve, prevY, l.bcwx.bgwg[i * 3], l.bcwx.bgwg[i * 3 + 1], l.bcwx.bgwg[i * 3 + 2]);
						cmd.Add(h);
					}
					prevY = l.bcwx.bgwg[i * 3 + 2];
				}
			}
		}
	}

	#endregion
}
