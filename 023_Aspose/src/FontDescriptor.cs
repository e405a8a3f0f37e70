/*
 * Presents a FontRecord as a Type1 EncodedOutput, giving its names, style, glyph list, glyph
 * rendering and text width. Glyphs are found by name through a name-to-index table. Each one is
 * rendered by running its entry through a TagValueWriter over the shared glyph stack, while a
 * GlyphRenderCallback fills a FallbackSample. The two keys, the mapper and the metrics provider
 * are built on first read with double-checked locking, each behind its own lock object.
 */
using System.Collections;

internal class FontDescriptor : EncodedOutput
{
	private FontRecord fontData;

	private MetricsProvider metricsProvider;

	private GlyphMapper glyphMapper;

	private EncodingInput input;

	/// <summary>
	/// Shared by every RenderGlyph call, which pushes one entry and pops it in a finally block, so
	/// the stack depth is restored even when Execute throws.
	/// </summary>
	private ByteWindowStack glyphStack;

	private ArrayList entries;

	private FontKey fontKey;

	private FontKey alternateKey;

	private object fontKeyLock = new object();

	private object alternateKeyLock = new object();

	private object metricsLock = new object();

	private object mapperLock = new object();

	internal FontDescriptor(EncodingInput input)
	{
		fontData = new FontRecord();
		glyphStack = new ByteWindowStack();
		this.input = input;
		entries = new ArrayList();
	}

	internal virtual FontRecord GetFontData()
	{
		return fontData;
	}

	internal virtual void SetFontData(FontRecord data)
	{
		fontData = data;
	}

	internal ArrayList GetEntries()
	{
		return entries;
	}

	public override FontFormat Format
	{
		get { return FontFormat.Type1; }
	}

	public override string FamilyName
	{
		get { return GetFontData().kwz().t(); }
		set { GetFontData().kwz().t(value); }
	}

	public override string FaceName
	{
		get { return GetFontData().kxa(); }
		set { GetFontData().d(value); }
	}

	public override FontKey FontKey
	{
		get
		{
			// Built from FaceName on first read, as is AlternateKey, so the two keys start out
			// equal; the setter replaces the key without taking the lock.
			if (fontKey == null)
			{
				lock (fontKeyLock)
				{
					if (fontKey == null)
					{
						fontKey = new FontKey(FaceName);
					}
				}
			}
			return fontKey;
		}
		set { fontKey = value; }
	}

	public override FontKey AlternateKey
	{
		get
		{
			if (alternateKey == null)
			{
				lock (alternateKeyLock)
				{
					if (alternateKey == null)
					{
						alternateKey = new FontKey(FaceName);
					}
				}
			}
			return alternateKey;
		}
		set { alternateKey = value; }
	}

	public override string StyleName
	{
		get { return GetFontData().kwz().n(); }
		set { GetFontData().kwz().n(value); }
	}

	public override FontStyle2 Style
	{
		get { return ResolveStyle(); }
	}

	public override int GlyphCount
	{
		get { return GetFontData().kxi().d.Length; }
	}

	public override GlyphMapperBase Mapper
	{
		get
		{
			if (glyphMapper == null)
			{
				lock (mapperLock)
				{
					if (glyphMapper == null)
					{
						glyphMapper = new GlyphMapper(this);
					}
				}
			}
			return glyphMapper;
		}
	}

	public override EncodingBase Encoding
	{
		get
		{
			if (metricsProvider == null)
			{
				lock (metricsLock)
				{
					if (metricsProvider == null)
					{
						metricsProvider = new MetricsProvider(this);
					}
				}
			}
			return metricsProvider;
		}
	}

	/// <summary>
	/// Returns null when the name is not in the table.
	/// </summary>
	public virtual FallbackSample GetGlyphByName(string name, LookupOptions options)
	{
		FallbackSample result = null;
		if (GetFontData().kxi().v.ContainsKey(name))
		{
			result = RenderGlyph((int)GetFontData().kxi().v[name]);
		}
		return result;
	}

	public FallbackSample RenderGlyph(int index)
	{
		// The index is not range-checked here, so an out-of-range value throws from the array
		// access.
		GlyphEntry entry = GetFontData().kxi().d[index];
		FallbackSample sample = new FallbackSample();
		TagValueWriter writer = new TagValueWriter(GetFontData().kxh().d());
		GlyphRenderCallback context = new GlyphRenderCallback(writer, this, sample);
		// The callback is attached to the writer before Execute runs, so drawing output reaches
		// the sample.
		writer.Parent(context);
		try
		{
			glyphStack.Push(entry.ixa());
			writer.Execute(glyphStack);
		}
		finally
		{
			glyphStack.Pop();
		}
		return sample;
	}

	/// <summary>
	/// Names go through the name table and yield null when unknown, ValueWrapper values are treated
	/// as glyph indices, and any other AccessFlag kind throws ImportException.
	/// </summary>
	public override FallbackSample GetGlyphMetrics(AccessFlag flag, LookupOptions options)
	{
		if (flag is AccessKinds)
		{
			return GetGlyphByName(((AccessKinds)flag).d(), options);
		}
		if (flag is ValueWrapper)
		{
			return RenderGlyph(((ValueWrapper)flag).GetValue());
		}
		throw new ImportException(ResourceStrings.GetString(-1405621463));
	}

	public override AccessFlag[] GetGlyphNames()
	{
		// Stays null, not empty, when there is no glyph data; otherwise position i holds the name
		// of the entry at index i.
		AccessFlag[] array = null;
		if (GetFontData().kxi() != null && GetFontData().kxi().d != null)
		{
			array = new AccessFlag[GetFontData().kxi().d.Length];
			int num = 0;
			GlyphEntry[] glyphEntries = GetFontData().kxi().d;
			foreach (GlyphEntry entry in glyphEntries)
			{
				array[num] = new AccessKinds(entry.d());
				num++;
			}
		}
		return array;
	}

	public override LayoutMode2 LayoutMode
	{
		get { return LayoutMode2.Default; }
	}

	public override EncodingInput Input
	{
		get { return input; }
	}

	/// <summary>
	/// For each character, candidate glyph names are tried in order and the first that gives a
	/// width is used; a character with no match adds nothing. For example, advances of 500 and 1000
	/// at size 12 give 1500 * 12 / 1000 = 18.
	/// </summary>
	public override double MeasureText(string text, double size, LookupOptions options)
	{
		double result = 0.0;
		NamedIntTable glyphIndices = ((MetricsProvider)Encoding).oeiFd();
		int length = text.Length;
		for (int i = 0; i < length; i++)
		{
			int length2 = CharacterMap.d().DeiFd(text[i]);
			for (int j = 0; j < length2; j++)
			{
				string glyphName = CharacterMap.d().DeiFd(text[i], j);
				if (this is FontStyleResolver)
				{
					double num = ((AdvanceProvider)(GlyphMapper)Mapper).cyiFd(new AccessKinds(glyphName), options);
					if (num != 0.0)
					{
						result += num;
						// Only the inner loop is left, so measuring goes on with the next
						// character.
						break;
					}
					continue;
				}
				// Outside FontStyleResolver, a name counts only if the Encoding table knows it and
				// rendering returns a sample.
				if (glyphIndices.ContainsKey(glyphName))
				{
					int index = glyphIndices[glyphName];
					FallbackSample sample = GetGlyphMetrics(new ValueWrapper(index), options);
					if (sample != null)
					{
						result += sample.c();
						break;
					}
				}
			}
		}
		return result * size / 1000.0;
	}

	public override OutputFormatter CreateFormatter()
	{
		if (this is FontStyleResolver)
		{
			throw new FontException(ResourceStrings.GetString(-1405621395));
		}
		return new ResolvingNode(this);
	}

	/// <summary>
	/// A style name that contains the first resource string adds Bold, and either of the other two
	/// adds Italic. A nonzero jmt value adds Italic even without a style name. Regular is returned
	/// when neither flag is set.
	/// </summary>
	private FontStyle2 ResolveStyle()
	{
		FontStyle2 style = 0;
		string text = GetFontData().kwz().n();
		double num = GetFontData().kwz().jmt();
		if (text != null)
		{
			string text2 = text.ToLower();
			if (text2.IndexOf(ResourceStrings.GetString(-1405742407)) != -1)
			{
				style |= FontStyle2.Bold;
			}
			if (num != 0.0 || text2.IndexOf(ResourceStrings.GetString(-1405633460)) != -1 || text2.IndexOf(ResourceStrings.GetString(-1405623132)) != -1)
			{
				style |= FontStyle2.Italic;
			}
		}
		else if (num != 0.0)
		{
			style |= FontStyle2.Italic;
		}
		return (style != 0) ? style : FontStyle2.Regular;
	}
}
