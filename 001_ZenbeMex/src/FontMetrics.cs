/// <summary>
/// Captures a font's metrics from a FontRun as values divided by the run's size. ReadMetrics fills
/// every property in one pass from the run, and the plain get/set properties also let callers set
/// values directly.
/// </summary>
internal sealed class FontMetrics
{
	private string familyName;

	private System.Drawing.FontStyle style;

	private float ascentBase;

	private float descentBase;

	private float missingGlyphWidth;

	private System.Collections.Generic.IDictionary<int, float> charWidths;

	public FontMetrics()
	{
		// Starts with an empty dictionary so ReadMetrics can add widths at once; the setter may
		// replace it later.
		this.CharWidths = new System.Collections.Generic.Dictionary<int, float>();
	}

	public string FamilyName
	{
		get
		{
			return this.familyName;
		}
		set
		{
			this.familyName = value;
		}
	}

	[ckv(typeof(EnumStringConverter))]
	public System.Drawing.FontStyle Style
	{
		get
		{
			return this.style;
		}
		set
		{
			this.style = value;
		}
	}

	public float AscentBase
	{
		get
		{
			return this.ascentBase;
		}
		set
		{
			this.ascentBase = value;
		}
	}

	public float DescentBase
	{
		get
		{
			return this.descentBase;
		}
		set
		{
			this.descentBase = value;
		}
	}

	public float MissingGlyphWidth
	{
		get
		{
			return this.missingGlyphWidth;
		}
		set
		{
			this.missingGlyphWidth = value;
		}
	}

	public System.Collections.Generic.IDictionary<int, float> CharWidths
	{
		get
		{
			return this.charWidths;
		}
		set
		{
			this.charWidths = value;
		}
	}

	internal void ReadMetrics(FontRun run)
	{
		this.FamilyName = run.GetFontName();

		this.Style = run.GetFont().claw();

		this.AscentBase = this.Normalize(run.GetAscent(), run.GetSize());

		this.DescentBase = this.Normalize(run.GetDescent(), run.GetSize());

		System.Collections.Generic.List<int> codes = new System.Collections.Generic.List<int>();

		// Character codes are taken from the font's mapping and sorted ascending before their
		// widths are read.
		NodeList2<CharMapping>.NodeEnumerator enumerator = run.GetFont().clav().agvf().abdw();

		while (enumerator.aben())
		{
			codes.Add(enumerator.aber());
		}

		codes.Sort();

		float width, normalized;

		foreach (int code in codes)
		{
			width = run.GetCharWidth(code);

			normalized = this.Normalize(width, run.GetSize());

			this.CharWidths[code] = normalized;
		}

		// The width reported for code 0 is stored as the fallback width, apart from the per-code
		// table.
		float missingWidth = run.GetCharWidth(0);

		this.MissingGlyphWidth = this.Normalize(missingWidth, run.GetSize());
	}

	/// <summary>
	/// Divides by the size and rounds to six decimals: width 7.2 at size 12 gives 0.6. A zero size
	/// yields infinity or NaN, which Math.Round returns unchanged.
	/// </summary>
	private float Normalize(float value, float size)
	{
		return (float)System.Math.Round((double)(value / size), 6);
	}
}
