/*
 * Collects the resources created while rendering into five sorted lists, one per Kind3, each keyed
 * by the resource's cached name, and later writes them out. Some getters return an entry from a
 * cache (font key, gradient pattern key, numeric id or image handle); the others always create a
 * new resource with the shared context and add it to the matching list. Once everything is
 * registered, WriteResources emits a name-to-id dictionary for each non-empty kind and
 * WriteResourceObjects lets each resource write itself, both in the order Font, Shading, Pattern,
 * ExtGState, XObject.
 */
using System.Collections;
using System.Text;

internal sealed class ResourceRegistry2
{
	/// <summary>
	/// Passed to every resource constructed here.
	/// </summary>
	[TrackedAttribute]
	private ElementContext2 context;

	/// <summary>
	/// Per-kind lists keyed by cached name; SortedList keeps its keys ordered, which sets the order
	/// of index access and of output, and its Add throws ArgumentException when a name is already
	/// present.
	/// </summary>
	private SortedList fonts = new SortedList();

	private SortedList patterns = new SortedList();

	private SortedList extGStates = new SortedList();

	private SortedList xObjects = new SortedList();

	private SortedList shadings = new SortedList();

	/// <summary>
	/// Shared by GetXObjectFormById and GetImageXObject and keyed by the caller's long id; each
	/// getter casts what it finds to its own type, so one id must not be used with both.
	/// </summary>
	private Hashtable xObjectsById = new Hashtable();

	/// <summary>
	/// Cache for GetImageByHandle keyed by NoteNode.bxhd(), kept apart from xObjectsById.
	/// </summary>
	private Hashtable imagesByHandle = new Hashtable();

	/// <summary>
	/// Pair of names per Kind3, filled once by the static constructor and read by GetResourceName
	/// and GetResourcePrefix.
	/// </summary>
	private static Hashtable resourceNames;

	/// <summary>
	/// Reuse table for gradient brushes, keyed by BuildPatternKey.
	/// </summary>
	private Hashtable patternsByKey = new Hashtable();

	internal ResourceRegistry2(ElementContext2 a)
	{
		this.context = a;
	}

	static ResourceRegistry2()
	{
		resourceNames = new Hashtable();
		resourceNames.Add(Kind3.Font, new ol(StringPool.Lookup(-187746111), StringPool.Lookup(-187799878)));
		resourceNames.Add(Kind3.Pattern, new ol(StringPool.Lookup(-187853439), StringPool.Lookup(-187833916)));
		resourceNames.Add(Kind3.ExtGState, new ol(StringPool.Lookup(-187833908), StringPool.Lookup(-187833892)));
		resourceNames.Add(Kind3.XObject, new ol(StringPool.Lookup(-187833945), StringPool.Lookup(-187706924)));
		resourceNames.Add(Kind3.Shading, new ol(StringPool.Lookup(-187833931), StringPool.Lookup(-187833925)));
	}

	internal int CountResources(Kind3 a)
	{
		return this.GetResourceList(a).Count;
	}

	/// <summary>
	/// The index follows sorted key order; an index outside 0 to Count-1 makes
	/// SortedList.GetByIndex throw ArgumentOutOfRangeException.
	/// </summary>
	internal IdentifiedItem GetResourceByIndex(Kind3 a, int b)
	{
		return (IdentifiedItem)this.GetResourceList(a).GetByIndex(b);
	}

	/// <summary>
	/// The embedding mode comes from the font's properties. The key joins name, style, mode and
	/// both flags, so the same font with different options gets a separate resource. For example,
	/// "Arial", style 1, mode 2 and two flags give "5:Arial_1_2" followed by the two flag strings, each after '_'.
	/// </summary>
	internal FontResource GetFont(FontHandle a, bool b, bool e)
	{
		// With b false the result is NotEmbedded whatever the font reports; with b true, byil()
		// false gives Standard, and otherwise byim() chooses EmbeddedSubset over EmbeddedFull.
		RenderOptions3 options;
		if (b)
		{
			if (a.okc().byil())
			{
				if (a.okc().byim())
				{
					options = RenderOptions3.EmbeddedSubset;
				}
				else
				{
					options = RenderOptions3.EmbeddedFull;
				}
			}
			else
			{
				options = RenderOptions3.Standard;
			}
		}
		else
		{
			options = RenderOptions3.NotEmbedded;
		}
		string key = ResourceRegistry2.BuildFontKey(a.ojr(), a.ojt(), options, b, e);
		SortedList sortedList = this.GetResourceList(Kind3.Font);
		// The SortedList indexer returns null for an absent key, which marks a first request;
		// later requests with the same key get the same FontResource.
		FontResource fontResource = (FontResource)sortedList[key];
		bool flag = fontResource == null;
		if (flag)
		{
			fontResource = FontResource.brzp(this.context, a.okc(), a.ojt(), options, b, e);
			sortedList.Add(key, fontResource);
		}
		return fontResource;
	}

	/// <summary>
	/// Returns null for any brush that is not a ColorPairBrush; every other call creates and
	/// registers a new ShadingPart, with no reuse.
	/// </summary>
	internal ShadingPart GetShading(System.Drawing.Brush a)
	{
		ColorPairBrush colorPairBrush = a as ColorPairBrush;
		bool flag = colorPairBrush == null;
		if (flag)
		{
			return null;
		}
		ShadingPart shadingPart = new ShadingPart(this.context, colorPairBrush);
		this.GetResourceList(Kind3.Shading).Add(shadingPart.GetCachedName(), shadingPart);
		return shadingPart;
	}

	/// <summary>
	/// Gradient brushes whose three key values match share one pattern, even when other properties
	/// of the brushes differ.
	/// </summary>
	internal BrushPatternBase GetPattern(System.Drawing.Brush a)
	{
		GradientCapableBrush gradientBrush = a as GradientCapableBrush;
		if (gradientBrush != null)
		{
			string key = ResourceRegistry2.BuildPatternKey(gradientBrush);
			bool flag = this.patternsByKey.ContainsKey(key);
			if (flag)
			{
				return (BrushPatternBase)this.patternsByKey[key];
			}
			BrushPatternBase pattern = BrushPatternBase.acac(a, this.context);
			this.GetResourceList(Kind3.Pattern).Add(pattern.GetCachedName(), pattern);
			this.patternsByKey[key] = pattern;
			return pattern;
		}
		// Brushes that are not GradientCapableBrush are never cached, so each call adds another
		// pattern.
		BrushPatternBase result = BrushPatternBase.acac(a, this.context);
		this.GetResourceList(Kind3.Pattern).Add(result.GetCachedName(), result);
		return result;
	}

	/// <summary>
	/// Always creates and registers a new state; nothing is shared between calls.
	/// </summary>
	internal TransparencyState CreateExtGState()
	{
		TransparencyState transparencyState = new TransparencyState(this.context);
		this.GetResourceList(Kind3.ExtGState).Add(transparencyState.GetCachedName(), transparencyState);
		return transparencyState;
	}

	/// <summary>
	/// Without an id there is no reuse: every call registers a new form.
	/// </summary>
	internal bnw GetXObjectForm(PixelSource a)
	{
		SortedList sortedList = this.GetResourceList(Kind3.XObject);
		bnw bnw = new bnw(this.context, a);
		sortedList.Add(bnw.GetCachedName(), bnw);
		return bnw;
	}

	/// <summary>
	/// Creates the form only on the first request for id b; later requests return the stored one
	/// and leave the list alone.
	/// </summary>
	internal bnw GetXObjectFormById(PixelSource a, long b)
	{
		SortedList sortedList = this.GetResourceList(Kind3.XObject);
		bool flag = !this.xObjectsById.ContainsKey(b);
		bnw result;
		if (flag)
		{
			bnw bnw = new bnw(this.context, a);
			this.xObjectsById[b] = bnw;
			sortedList.Add(bnw.GetCachedName(), bnw);
			result = bnw;
		}
		else
		{
			result = (bnw)this.xObjectsById[b];
		}
		return result;
	}

	/// <summary>
	/// Caches on the same table as GetXObjectFormById and sizes a new image from a.atzg(); on later
	/// requests for e, both b and a's size are ignored.
	/// </summary>
	internal bem GetImageXObject(ImageElement a, bool b, long e)
	{
		SortedList sortedList = this.GetResourceList(Kind3.XObject);
		bool flag = !this.xObjectsById.ContainsKey(e);
		bem result;
		if (flag)
		{
			bem bem = new bem(this.context, a.atzg().Width, a.atzg().Height, b);
			this.xObjectsById[e] = bem;
			sortedList.Add(bem.GetCachedName(), bem);
			result = bem;
		}
		else
		{
			result = (bem)this.xObjectsById[e];
		}
		return result;
	}

	/// <summary>
	/// Returns null when id a was never registered.
	/// </summary>
	internal XObjectResource GetXObjectById(long a)
	{
		return (XObjectResource)this.xObjectsById[a];
	}

	/// <summary>
	/// Same caching as GetImageXObject, but keyed by the node's bxhd() value and sized from bxgz().
	/// </summary>
	internal bem GetImageByHandle(NoteNode a, bool b)
	{
		SortedList sortedList = this.GetResourceList(Kind3.XObject);
		bool flag = !this.imagesByHandle.ContainsKey(a.bxhd());
		bem result;
		if (flag)
		{
			bem bem = new bem(this.context, a.bxgz().Width, a.bxgz().Height, b);
			this.imagesByHandle[a.bxhd()] = bem;
			sortedList.Add(bem.GetCachedName(), bem);
			result = bem;
		}
		else
		{
			result = (bem)this.imagesByHandle[a.bxhd()];
		}
		return result;
	}

	/// <summary>
	/// Returns null when nothing is stored under the boxed key a.
	/// </summary>
	internal bem GetImageByIndex(int a)
	{
		return (bem)this.imagesByHandle[a];
	}

	/// <summary>
	/// Writes only the name-to-id dictionaries; the resource bodies come from WriteResourceObjects.
	/// </summary>
	internal void WriteResources(ITableWriter a)
	{
		this.WriteResourceDictionary(Kind3.Font, a);
		this.WriteResourceDictionary(Kind3.Shading, a);
		this.WriteResourceDictionary(Kind3.Pattern, a);
		this.WriteResourceDictionary(Kind3.ExtGState, a);
		this.WriteResourceDictionary(Kind3.XObject, a);
	}

	/// <summary>
	/// Each registered resource writes its own content, kind by kind in the same order as
	/// WriteResources.
	/// </summary>
	internal void WriteResourceObjects(ITableWriter a)
	{
		this.WriteResourceEntries(Kind3.Font, a);
		this.WriteResourceEntries(Kind3.Shading, a);
		this.WriteResourceEntries(Kind3.Pattern, a);
		this.WriteResourceEntries(Kind3.ExtGState, a);
		this.WriteResourceEntries(Kind3.XObject, a);
	}

	/// <summary>
	/// A kind with no resources writes nothing at all, not even its heading. Each entry pairs the
	/// pool prefix plus the cached name with the item's id text, in sorted key order.
	/// </summary>
	private void WriteResourceDictionary(Kind3 a, ITableWriter b)
	{
		SortedList sortedList = this.GetResourceList(a);
		bool flag = sortedList.Count == 0;
		if (!flag)
		{
			b.boet(StringPool.Lookup(-187744852) + ResourceRegistry2.GetResourceName(a));
			b.boew();
			foreach (DictionaryEntry dictionaryEntry in sortedList)
			{
				IdentifiedItem item = (IdentifiedItem)dictionaryEntry.Value;
				b.boet(StringPool.Lookup(-187744852) + item.GetCachedName(), item.GetIdText());
			}
			b.boex();
		}
	}

	/// <summary>
	/// Flushes the writer after every hundredth resource; with 250 resources it flushes after the
	/// 100th and the 200th, and the last 50 are left for the caller to flush.
	/// </summary>
	private void WriteResourceEntries(Kind3 a, ITableWriter b)
	{
		SortedList sortedList = this.GetResourceList(a);
		int num = 0;
		bool flag = sortedList.Count == 0;
		if (!flag)
		{
			foreach (DictionaryEntry dictionaryEntry in sortedList)
			{
				((IdentifiedItem)dictionaryEntry.Value).Process(b);
				num++;
				bool flag2 = num % 100 == 0;
				if (flag2)
				{
					b.boet().Flush();
				}
			}
		}
	}

	/// <summary>
	/// First name of the kind's pair, written as the dictionary heading by WriteResourceDictionary.
	/// </summary>
	internal static string GetResourceName(Kind3 a)
	{
		string nml = ((ol)ResourceRegistry2.resourceNames[a]).nml;
		return nml;
	}

	internal static string GetResourcePrefix(Kind3 a)
	{
		return ((ol)ResourceRegistry2.resourceNames[a]).nmm;
	}

	/// <summary>
	/// The name is prefixed with its length, and the parts are joined with '_', so a name ending in
	/// digits cannot merge with the style and mode integers.
	/// </summary>
	private static string BuildFontKey(string a, System.Drawing.FontStyle b, RenderOptions3 e, bool g, bool r)
	{
		string[] array = new string[]
		{
			a.Length.ToString() + ":" + a,
			((int)b).ToString(),
			((int)e).ToString(),
			g ? StringPool.Lookup(-187808454) : StringPool.Lookup(-187799878),
			r ? StringPool.Lookup(-187808454) : StringPool.Lookup(-187799878)
		};
		return string.Join("_", array);
	}

	/// <summary>
	/// Routes each of the five kinds to its list; any other value raises the InvalidData error.
	/// </summary>
	[ToggleAttribute(true)]
	private SortedList GetResourceList(Kind3 a)
	{
		switch (a)
		{
		case Kind3.Font:
			return this.fonts;
		case Kind3.Pattern:
			return this.patterns;
		case Kind3.ExtGState:
			return this.extGStates;
		case Kind3.XObject:
			return this.xObjects;
		case Kind3.Shading:
			return this.shadings;
		default:
			throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187833982));
		}
	}

	/// <summary>
	/// Joins the integer from bdjl() and the ARGB values of the two colours with '_'; for example
	/// 2, -65536 and -1 give "2_-65536_-1".
	/// </summary>
	private static string BuildPatternKey(GradientCapableBrush a)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append((int)a.bdjl());
		builder.Append('_');
		builder.Append(a.bdjm().ToArgb());
		builder.Append('_');
		builder.Append(a.bdjn().ToArgb());
		return builder.ToString();
	}
}
