/*
 * Provides three helpers: a row-major cursor over a fixed grid of cells, a parser that turns
 * two-character codes into text (numbers, dates, names) appended to a shared text block, and a
 * font manager. The font manager indexes faces from file sources, maps requested names to families
 * through aliases and name sets, and caches each lookup. When a lookup fails it walks a chain of
 * fallbacks that ends at a font built from an embedded resource. Every cache uses a check, lock,
 * check-again pattern, so a value is created at most once per key even when several threads ask at
 * the same time.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Threading;

/// <summary>
/// Walks the grid one row at a time; the cursor starts at row 0, column -1, so the first MoveNext
/// lands on cell (0,0).
/// </summary>
internal abstract class GridCursor2 : CellRange7
{
	protected readonly int Rows;

	protected readonly int Columns;

	protected int CurrentRow2;

	/// <summary>
	/// Starts at -1 so that CurrentIndex before the first MoveNext is -1 and MoveNext's increment
	/// reaches column 0.
	/// </summary>
	protected int CurrentColumn2 = -1;

	private bool flag;

	internal GridCursor2(int a, int b)
	{
		this.Rows = a;
		this.Columns = b;
	}

	public override bool GetFlag()
	{
		return this.flag;
	}

	public override void SetFlag(bool a)
	{
		this.flag = a;
	}

	public override int RowCount()
	{
		return this.Rows;
	}

	public override int ColumnCount()
	{
		return this.Columns;
	}

	public override int CellCount()
	{
		return this.Rows * this.Columns;
	}

	public override bool IsSingleCell()
	{
		if (this.Rows == 1)
		{
			return this.Columns == 1;
		}
		else
		{
			return false;
		}
	}

	public override bool IsRowWise()
	{
		return this.Rows == 1;
	}

	public override bool IsColumnWise()
	{
		return this.Columns == 1;
	}

	public override void Reset()
	{
		this.CurrentRow2 = 0;
		this.CurrentColumn2 = -1;
	}

	/// <summary>
	/// Positions the cursor as well as testing it. A column past the last one wraps to the start of
	/// the next row. With 2 rows and 3 columns, (0,3) moves to (1,0) and returns true, while (1,3)
	/// returns false and leaves the cursor where it was.
	/// </summary>
	public override bool Contains(int a, int b)
	{
		if (b >= this.Columns)
		{
			a++;
			if (a >= this.Rows)
			{
				return false;
			}
			this.CurrentRow2 = a;
			this.CurrentColumn2 = 0;
			return true;
		}
		if (a >= this.Rows)
		{
			return false;
		}
		this.CurrentRow2 = a;
		this.CurrentColumn2 = b;
		return true;
	}

	/// <summary>
	/// Splits a flat row-major index into row and column and moves the cursor there; with 3
	/// columns, index 4 gives row 1, column 1.
	/// </summary>
	public override bool IsValidIndex(int a)
	{
		int b = a / this.Columns;
		if (b >= this.Rows)
		{
			return false;
		}
		this.CurrentRow2 = b;
		this.CurrentColumn2 = a % this.Columns;
		return true;
	}

	/// <summary>
	/// Advances across the columns, then wraps to the next row. With 3 columns, (0,2) is followed
	/// by (1,0). After the last cell the row equals Rows, so later calls return false until Reset.
	/// </summary>
	public override bool MoveNext()
	{
		if (this.CurrentRow2 >= this.Rows)
		{
			return false;
		}
		this.CurrentColumn2++;
		if (this.CurrentColumn2 >= this.Columns)
		{
			this.CurrentRow2++;
			if (this.CurrentRow2 >= this.Rows)
			{
				return false;
			}
			this.CurrentColumn2 = 0;
		}
		return true;
	}

	public override int CurrentRow()
	{
		return this.CurrentRow2;
	}

	public override int CurrentColumn()
	{
		return this.CurrentColumn2;
	}

	public override int CurrentIndex()
	{
		return this.CurrentRow2 * this.Columns + this.CurrentColumn2;
	}

	public override void Handle(EvalContext a)
	{
	}

	public override bool IsFiltered()
	{
		return true;
	}

	public override int LastRow()
	{
		return this.Rows - 1;
	}

	public override int FirstRow()
	{
		return 0;
	}

	public override int LastColumn()
	{
		return this.Columns - 1;
	}

	public override int FirstColumn()
	{
		return 0;
	}
}

internal sealed class FormatTokenParser : TagParserBase
{
	public FormatTokenParser(TextBlock a)
	{
		this.Cache = a;
	}

	/// <summary>
	/// Reads the code at the second character and appends its expansion to the pending text. Most
	/// codes drop two characters and switch back to wrap mode. Input shorter than two characters is
	/// cleared.
	/// </summary>
	public override ParseResult ConsumePrefix(ref string a)
	{
		if (a.Length < 2)
		{
			a = string.Empty;
			return ParseResult.Consumed;
		}
		switch (a[1])
		{
		case '&':
			this.Cache.cbsy += StringPool.Lookup(-187752016);
			this.Cache.currentMode = this.Cache.wrapMode;
			break;
		case 'A':
			this.Cache.cbsy += this.Cache.page.opo();
			this.Cache.currentMode = this.Cache.wrapMode;
			break;
		case 'D':
		{
			DateTime now = DateTime.Now;
			this.Cache.cbsy += this.Cache.page.oph().apni().bsnp().bryl(14, now).ofm();
			this.Cache.currentMode = this.Cache.wrapMode;
			break;
		}
		case 'F':
			try
			{
				this.Cache.cbsy += Path.GetFileName(this.Cache.page.oph().apog());
			}
			catch
			{
			}
			this.Cache.currentMode = this.Cache.wrapMode;
			break;
		// Switches to fit mode and returns without shortening the string.
		case 'G':
			this.Cache.currentMode = this.Cache.fitMode;
			return ParseResult.Consumed;
		// P uses the column index and N the row index; a doubled sign or a signed number after the
		// code changes what is appended.
		case 'N':
		case 'P':
		{
			int offset = 0;
			int value;
			if (a[1] == 'P')
			{
				value = this.Cache.columnIndex;
			}
			else
			{
				value = this.Cache.rowIndex;
			}
			int index = 2;
			// A doubled sign such as "&P++" appends the value and then one sign character,
			// consuming four characters.
			if (a.Length > 3)
			{
				if ((a[index] == '+' && a[index + 1] == '+') || (a[index] == '-' && a[index + 1] == '-'))
				{
					this.Cache.cbsy += (value + offset).ToString();
					this.Cache.cbsy += a[index].ToString();
					this.Cache.currentMode = this.Cache.wrapMode;
					a = a.Substring(index + 2);
					return ParseResult.Consumed;
				}
			}
			// A single sign starts an offset. For "&P+3" the digits end at index 4, "+3" parses to
			// 3, and four characters are consumed. For "&P+x" no digits follow, so the offset
			// stays 0 and only the sign is consumed along with the code.
			if (a.Length > 2 && (a[index] == '+' || a[index] == '-'))
			{
				index++;
				if (a.Length > 3)
				{
					while (index < a.Length && char.IsDigit(a[index]))
					{
						index++;
					}
					if (index > 3)
					{
						offset = int.Parse(a.Substring(2, index - 2), System.Globalization.NumberStyles.Integer);
					}
				}
			}
			this.Cache.cbsy += (value + offset).ToString();
			this.Cache.currentMode = this.Cache.wrapMode;
			a = a.Substring(index);
			return ParseResult.Consumed;
		}
		case 'T':
		{
			// Takes format 21 from the settings and keeps only the part before its last colon; a
			// pooled suffix is added when the settings flag is set.
			Condition settings = this.Cache.page.oph().apni().bsnp();
			string format = settings.brym(21);
			int separator = format.LastIndexOf(':');
			format = format.Substring(0, separator);
			if (settings.brys().bejv())
			{
				format += StringPool.Lookup(-188080426);
			}
			DateTime now = DateTime.Now;
			this.Cache.cbsy += settings.bryl(format, now, true).ofm();
			this.Cache.currentMode = this.Cache.wrapMode;
			break;
		}
		case 'Z':
			try
			{
				this.Cache.cbsy += this.Cache.page.oph().apom();
			}
			catch
			{
			}
			this.Cache.currentMode = this.Cache.wrapMode;
			break;
		// Any other code first flushes non-empty pending text, then selects spacing mode and
		// returns with the string unchanged.
		default:
			if (this.Cache.cbsy != null && this.Cache.cbsy.Length > 0)
			{
				this.Cache.FlushPending();
			}
			this.Cache.currentMode = this.Cache.spacingMode;
			return ParseResult.Consumed;
		}
		a = a.Substring(2);
		return ParseResult.Consumed;
	}
}

/// <summary>
/// Resolves requested font names to loaded fonts and caches every step: families by name, fonts by
/// name, style and flag, family names and sized handles, and private collections by source.
/// </summary>
internal sealed class FontManager
{
	private readonly TableDirectory faceDirectory;

	private readonly Hashtable familyCache = CollectionFactory2.befw();

	private readonly Hashtable faceNameSets = CollectionFactory2.befw();

	private readonly Hashtable aliases = CollectionFactory2.befw();

	protected readonly Hashtable fontCache = CollectionFactory2.befw();

	private readonly Hashtable handleCache = CollectionFactory2.befw();

	private readonly Hashtable nameCache = CollectionFactory2.befw();

	private readonly Hashtable privateFonts = new Hashtable();

	[ToggleAttribute(false)]
	internal FontManager(FileSourceBase[] a)
	{
		// Seeds three fixed aliases before the directory is built; ResolveAlias returns these
		// directly.
		this.aliases[StringPool.Lookup(-187707890)] = StringPool.Lookup(-187852608);
		this.aliases[StringPool.Lookup(-187710511)] = StringPool.Lookup(-187710511);
		this.aliases[StringPool.Lookup(-187699756)] = StringPool.Lookup(-187699756);
		this.faceDirectory = this.BuildFaceDirectory(a);
	}

	private static TextMeasurer4 fallbackFont = null;

	private static object fallbackLock = new object();

	/// <summary>
	/// Loads the embedded font lazily, at most once per process, using double-checked locking on a
	/// shared lock object.
	/// </summary>
	private static TextMeasurer4 GetFallbackFont()
	{
		if (FontManager.fallbackFont == null)
		{
			object obj = FontManager.fallbackLock;
			bool flag = false;
			try
			{
				Monitor.Enter(obj, ref flag);
				if (FontManager.fallbackFont == null)
				{
					FontManager.fallbackFont = FontManager.LoadEmbeddedFont();
				}
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(obj);
				}
			}
		}
		return FontManager.fallbackFont;
	}

	[ToggleAttribute(false)]
	private TableDirectory BuildFaceDirectory(FileSourceBase[] a)
	{
		TableDirectory directory = new TableDirectory(false);
		for (int i = 0; i < a.Length; i++)
		{
			try
			{
				FontFileReader reader = new FontFileReader();
				FontFaceEntry[] faces = reader.LoadFontFaces(a[i]);
				if (faces != null)
				{
					for (int j = 0; j < faces.Length; j++)
					{
						a[i].vdu(faces[j].ayuj());
						// The first face under a key is kept unless a later face has the ayuj flag
						// set, which replaces it.
						if (directory[faces[j].ayuh()] == null || faces[j].ayuj())
						{
							directory[faces[j].ayuh()] = faces[j];
						}
					}
					// Merges the reader's name sets into the shared ones as a union of inner keys,
					// each stored with the value 0.
					Hashtable hashtable = reader.GetFaceNameSets();
					lock (this.faceNameSets)
					{
						foreach (object current in hashtable.Keys)
						{
							if (!this.faceNameSets.ContainsKey(current))
							{
								this.faceNameSets[current] = CollectionFactory2.befw();
							}
							Hashtable hashtable2 = (Hashtable)this.faceNameSets[current];
							Hashtable hashtable3 = (Hashtable)hashtable[current];
							if (hashtable3 != null)
							{
								foreach (object current2 in hashtable3.Keys)
								{
									hashtable2[current2] = 0;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLogger.bxti(ex);
			}
		}
		return directory;
	}

	public TextMeasurer4 GetFont(string a, FontStyle b, bool e)
	{
		return this.GetFamilyFont(a, b, e);
	}

	public TextMeasurer4 GetDefaultFont(FontStyle a, bool b)
	{
		return this.GetFamilyFont(StringPool.Lookup(-187699756), a, b);
	}

	/// <summary>
	/// A failed CreateFamily returns null and caches nothing, so the next call tries again.
	/// </summary>
	private TextMeasurer4 GetFamilyFont(string a, FontStyle b, bool e)
	{
		FontFamilyCache family = (FontFamilyCache)this.familyCache[a];
		if (family == null)
		{
			lock (this.familyCache)
			{
				family = (FontFamilyCache)this.familyCache[a];
				if (family == null)
				{
					try
					{
						family = this.CreateFamily(a);
						this.familyCache[a] = family;
					}
					catch (Exception)
					{
						return null;
					}
				}
			}
		}
		return family.Find(b, e);
	}

	/// <summary>
	/// Matches faces by the ayug name first; only when none match does it compare the directory key
	/// instead. A family with no faces is still returned and cached.
	/// </summary>
	private FontFamilyCache CreateFamily(string a)
	{
		FontFamilyCache family = new FontFamilyCache(a);
		bool flag = false;
		foreach (FontFaceEntry current in this.faceDirectory.GetValueList())
		{
			if (StringHelpers.EqualsIgnoreCase(a, current.ayug()))
			{
				flag = true;
				FontFileReader reader = new FontFileReader();
				TextMeasurer4 font = reader.LoadFontFromSource(current.ayui(), current.ayuh());
				family.Add(font);
			}
		}
		if (!flag)
		{
			foreach (FontFaceEntry current2 in this.faceDirectory.GetValueList())
			{
				if (StringHelpers.EqualsIgnoreCase(a, current2.ayuh()))
				{
					FontFileReader reader2 = new FontFileReader();
					TextMeasurer4 font2 = reader2.LoadFontFromSource(current2.ayui(), current2.ayuh());
					family.Add(font2);
				}
			}
		}
		return family;
	}

	/// <summary>
	/// Trims NUL characters, then maps a name to the key of the first name set that contains it, or
	/// to the name itself. Either result is cached, including identity mappings. Hashtable order
	/// decides which key wins when several sets hold the name.
	/// </summary>
	internal string ResolveAlias(string a)
	{
		a = a.Trim(new char[1]);
		string text = (string)this.aliases[a];
		if (text == null)
		{
			lock (this.aliases)
			{
				text = (string)this.aliases[a];
				if (text == null)
				{
					foreach (object current in this.faceNameSets.Keys)
					{
						Hashtable hashtable = (Hashtable)this.faceNameSets[current];
						if (hashtable.Count != 0 && hashtable.Contains(a))
						{
							text = current.ToString();
							break;
						}
					}
					if (text == null || text.Length == 0)
					{
						text = a;
					}
					this.aliases[a] = text;
				}
			}
		}
		return text;
	}

	/// <summary>
	/// The cache key is built the same way in all three places: name, style as an integer, and one
	/// of two pooled strings chosen by the flag. These must stay identical or lookups will miss.
	/// </summary>
	internal TextMeasurer4 GetFontWithFallback(string a, FontStyle b, bool e)
	{
		checked
		{
			if (a.StartsWith(StringPool.Lookup(-187840162)))
			{
				a = StringPool.Lookup(-187822436);
			}
			TextMeasurer4 font = (TextMeasurer4)this.fontCache[string.Concat(new object[]
			{
				a,
				(int)b,
				e ? StringPool.Lookup(-187808454) : StringPool.Lookup(-187799878)
			})];
			if (font == null)
			{
				lock (this.fontCache)
				{
					font = (TextMeasurer4)this.fontCache[string.Concat(new object[]
					{
						a,
						(int)b,
						e ? StringPool.Lookup(-187808454) : StringPool.Lookup(-187799878)
					})];
					if (font == null)
					{
						// Fallback chain: the resolved name, then the default family if the lookup
						// throws. If the result is still null, a pooled family is tried when
						// hbi.bixa() holds, then the default. The embedded font comes last.
						try
						{
							font = this.GetFont(this.ResolveAlias(a), b, e);
						}
						catch
						{
							font = this.GetDefaultFont(b, e);
						}
						if (font == null)
						{
							if (hbi.bixa())
							{
								font = this.GetFont(StringPool.Lookup(-187840215), b, e);
								if (font == null)
								{
									font = this.GetDefaultFont(b, e);
								}
							}
							else
							{
								font = this.GetDefaultFont(b, e);
							}
						}
						if (font == null)
						{
							font = FontManager.GetFallbackFont();
						}
						this.fontCache[string.Concat(new object[]
						{
							a,
							(int)b,
							e ? StringPool.Lookup(-187808454) : StringPool.Lookup(-187799878)
						})] = font;
					}
				}
			}
			return font;
		}
	}

	/// <summary>
	/// First caches the catalog's family name for the name plus style; name "X" with style 1 uses
	/// key "X1". It then caches one handle per family, size and style.
	/// </summary>
	public FontHandle GetSizedFont(string a, float b, FontStyle e)
	{
		string text = (string)this.nameCache[a + (int)e];
		if (text == null || text.Length == 0)
		{
			Hashtable hashtable = this.nameCache;
			lock (hashtable)
			{
				text = (string)this.nameCache[a + (int)e];
				if (text == null || text.Length == 0)
				{
					text = FontCatalog2.awxp().txb(a, e, false).FamilyName();
					this.nameCache[a + (int)e] = text;
				}
			}
		}
		int key = FontManager.ComputeHandleKey(text, b, e);
		FontHandle handle = (FontHandle)this.handleCache[key];
		if (handle == null)
		{
			Hashtable hashtable = this.handleCache;
			lock (hashtable)
			{
				handle = (FontHandle)this.handleCache[key];
				if (handle == null)
				{
					handle = new FontHandle(text, b, e);
					this.handleCache[key] = handle;
				}
			}
		}
		return handle;
	}

	/// <summary>
	/// Combines the hash codes of name and size with the style bits by XOR.
	/// </summary>
	private static int ComputeHandleKey(string a, float b, FontStyle e)
	{
		return a.GetHashCode() ^ b.GetHashCode() ^ (int)e;
	}

	/// <summary>
	/// Holds the lock for the whole load, so each source is read into one collection at most once.
	/// The collection is kept in the cache.
	/// </summary>
	public PrivateFontCollection LoadPrivateFont(FileSourceBase a)
	{
		Hashtable hashtable = this.privateFonts;
		bool flag = false;
		PrivateFontCollection result;
		try
		{
			Monitor.Enter(hashtable, ref flag);
			PrivateFontCollection privateFontCollection = (PrivateFontCollection)this.privateFonts[a];
			if (privateFontCollection == null)
			{
				privateFontCollection = new PrivateFontCollection();
				Stream stream = a.vdq();
				checked
				{
					try
					{
						// Reads the whole stream into memory, then copies it to unmanaged memory
						// for AddMemoryFont.
						byte[] array = new byte[(int)stream.Length];
						stream.Read(array, 0, array.Length);
						IntPtr intPtr = Marshal.AllocCoTaskMem(array.Length);
						try
						{
							Marshal.Copy(array, 0, intPtr, array.Length);
							privateFontCollection.AddMemoryFont(intPtr, array.Length);
						}
						catch
						{
							// The memory is freed only when copying or adding throws, since the cached
							// collection keeps using it. The outer finally disposes the stream.
							Marshal.FreeCoTaskMem(intPtr);
							throw;
						}
					}
					finally
					{
						if (stream != null)
						{
							stream.Dispose();
						}
					}
					this.privateFonts[a] = privateFontCollection;
				}
			}
			result = privateFontCollection;
		}
		finally
		{
			if (flag)
			{
				Monitor.Exit(hashtable);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the first font from the name-set families whose glyph table contains the code, or
	/// null when none does. Fonts are fetched through the fallback chain, so a family may yield a
	/// fallback font.
	/// </summary>
	internal TextMeasurer4 FindFontForCharacter(FontStyle a, int b)
	{
		TextMeasurer4 result = null;
		foreach (object current in this.faceNameSets.Keys)
		{
			result = this.GetFontWithFallback(current.ToString(), a, false);
			if (result.Glyphs().bjgn(b))
			{
				break;
			}
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Returns the first name-set font that has a glyph for the start of every range the text maps
	/// to. Line feed and carriage return are skipped. Empty or null text gives null.
	/// </summary>
	internal TextMeasurer4 FindFontForText(FontStyle a, string b)
	{
		if (b == null || b.Length == 0)
		{
			return null;
		}
		TextMeasurer4 font = null;
		foreach (object current in this.faceNameSets.Keys)
		{
			font = this.GetFontWithFallback(current.ToString(), a, false);
			IndexRange2[] array = CharMapper.qsj().qsj(b);
			int index = 0;
			while (index < array.Length)
			{
				int code = array[index].Start;
				if (code != 10 && code != 13 && !font.Glyphs().bjgn(code))
				{
					font = null;
					break;
				}
				index++;
			}
			if (index == array.Length && font != null)
			{
				break;
			}
		}
		return font;
	}

	/// <summary>
	/// Reads the embedded resource fully, parses it into a font and marks it synthetic.
	/// </summary>
	private static TextMeasurer4 LoadEmbeddedFont()
	{
		checked
		{
			TextMeasurer4 result;
			using (Stream stream = DiagnosticsHelper.asip(StringPool.Lookup(-187840250)))
			{
				byte[] array = new byte[(int)stream.Length];
				stream.Read(array, 0, array.Length);
				FontFileReader reader = new FontFileReader();
				TextMeasurer4 font = reader.LoadFontFromBytes(array, null);
				font.IsSynthetic(true);
				result = font;
			}
			return result;
		}
	}
}
