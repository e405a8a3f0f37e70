/*
 * Shared state built from HeaderOptions and DocumentOptions: many lookup tables, a list of pending
 * items, two page layout targets and a lazily created ActiveView. The constructor creates every
 * table, but archive, writer, both targets and session start null. InitTargets must run before a
 * target is used, and archive must be assigned before OpenStream is called.
 */
using System.Collections;
using System.IO;

internal sealed class ReportContext
{
	internal string baseName = StringTable.buhs(-1669475682);

	internal double creationTicks;

	internal HeaderOptions host;

	internal Hashtable codeByName;

	internal Hashtable yes;

	internal OptionSet pool;

	internal Hashtable lookupTable;

	internal Hashtable keyCache;

	internal Hashtable sheetIndex;

	internal Hashtable rangeIndex;

	internal Hashtable formulaCache;

	internal PackageArchive archive;

	internal Hashtable nameIndex;

	internal Hashtable referenceMap;

	internal ArrayList pendingItems;

	internal ResourceSet evaluator;

	internal string sessionPrefix = StringTable.buhs(-1669444349);

	internal Hashtable annotations;

	internal DocumentModel options;

	internal Renderer2 writer;

	internal Hashtable tableIndex;

	internal PageLayout2 primaryTarget;

	internal PageLayout2 secondaryTarget;

	internal ActiveView session;

	internal Hashtable pendingByName;

	internal Hashtable cellIndex;

	internal Hashtable styleCache;

	internal Hashtable formatCache;

	internal System.Collections.Generic.List<Fragment> extensions;

	internal ReportContext(HeaderOptions headerOptions, DocumentOptions documentOptions)
	{
		host = headerOptions;
		creationTicks = DpiSettings.agpo();
		codeByName = new Hashtable();
		yes = new Hashtable();
		lookupTable = new Hashtable();
		pool = new OptionSet();
		sheetIndex = new Hashtable();
		rangeIndex = new Hashtable();
		formulaCache = new Hashtable();
		nameIndex = new Hashtable();
		keyCache = new Hashtable();
		referenceMap = new Hashtable();
		pendingItems = new ArrayList();
		evaluator = new ResourceSet();
		annotations = new Hashtable();
		tableIndex = new Hashtable();
		pendingByName = new Hashtable();
		cellIndex = new Hashtable();
		// A DocumentModel passed in is used as the same instance, so changes here reach the
		// caller. Any other argument, including null, is handed to bnya on a new model.
		if (documentOptions == null || !(documentOptions is DocumentModel))
		{
			options = new DocumentModel(DocumentFormat.exnr);
			options.bnya(documentOptions);
		}
		else
		{
			options = (DocumentModel)documentOptions;
		}
		styleCache = new Hashtable();
		formatCache = new Hashtable();
		extensions = new System.Collections.Generic.List<Fragment>();
	}

	/// <summary>
	/// Entries are grouped by name; the first entry for a name creates its list, and duplicates are
	/// appended.
	/// </summary>
	internal void AddPending(string name, ListEntry entry)
	{
		NameList2 list = pendingByName[name] as NameList2;
		if (list == null)
		{
			list = new NameList2();
			pendingByName.Add(name, list);
		}
		list.bedj.Add(entry);
	}

	/// <summary>
	/// Built once from the sheet at the active index; sessionPrefix keeps its initial value until
	/// this first call replaces it.
	/// </summary>
	internal ActiveView GetSession()
	{
		if (session == null)
		{
			int activeIndex = host.boxt().wnz();
			ISheetData sheet = host.boxt()[activeIndex];
			sessionPrefix = sheet.aqmq() + StringTable.buhs(-1669527345);
			session = new ActiveView(this, sheet);
		}
		return session;
	}

	/// <summary>
	/// Each call replaces the chosen target; the two differ only in LayoutOption.
	/// </summary>
	internal void InitTargets(bool primary)
	{
		if (primary)
		{
			primaryTarget = new PageLayout2(host, PageKind.bswx, false, LayoutOption.byep, false);
			primaryTarget.aath = false;
		}
		else
		{
			secondaryTarget = new PageLayout2(host, PageKind.bswx, false, LayoutOption.byeg, false);
			secondaryTarget.aath = false;
		}
	}

	internal Stream OpenStream(string path)
	{
		PackageArchive package = archive;
		PackageEntry entry = package.akod(path);
		if (entry == null)
		{
			// A path with no entry returns null instead of a stream.
			return null;
		}
		return package.aknu(entry);
	}

	/// <summary>
	/// Returns 15 for a null or unknown name. Otherwise, when the stored code's format fails blla,
	/// a code is fetched for that format and cached. For example, x mapped to 20 might become 31,
	/// and later calls then check 31.
	/// </summary>
	internal int ResolveTypeCode(string name)
	{
		if (name == null)
		{
			return 15;
		}
		object stored = codeByName[name];
		if (stored == null)
		{
			return 15;
		}
		// The stored value must be a boxed int, or the unboxing throws.
		int code = (int)stored;
		CellFormat format = host.boxt().wol().ajyl(code);
		if (format.blla())
		{
			return code;
		}
		int newCode = host.boxt().wol().ajyl(format);
		codeByName[name] = newCode;
		return newCode;
	}
}
