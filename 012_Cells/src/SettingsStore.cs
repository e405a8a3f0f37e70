/*
 * Holds a list of folder paths with a subfolder flag, a label and a list of EncodedBlob rules
 * keyed by lower-case content type, and builds from them the FontManager that FontProvider asks
 * for. GetFontFamily creates the manager on first use under syncRoot, and SetValues drops it so
 * the next call rebuilds from the new folders. Default returns one store shared by all its
 * callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class SettingsStore : FontProvider
{
	private readonly ArrayList rules;

	private string label;

	private readonly object syncRoot;

	private string[] values;

	private bool includeSubfolders;

	private TextMeasurer4 measurer;

	private FontManager fontManager;

	private static readonly SettingsStore defaultStore = new SettingsStore();

	/// <summary>
	/// An exception thrown by Reset is caught and ignored, so the new store keeps whatever state
	/// Reset reached before it failed.
	/// </summary>
	public SettingsStore()
	{
		this.rules = new ArrayList();
		this.syncRoot = new object();
		try
		{
			this.Reset();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Copies the folders, the subfolder flag and the label; the other store's rules are not
	/// copied.
	/// </summary>
	public SettingsStore(SettingsStore other)
		: this()
	{
		this.SetValues(other.GetValues(), other.includeSubfolders);
		this.label = other.label;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string label)
	{
		this.label = label;
	}

	[ToggleAttribute(false)]
	public ArrayList CreateEmptyList()
	{
		return DiagnosticsHelper.CreateList();
	}

	public void SetSingleValue(string value)
	{
		this.SetValues(new string[1]
		{
			value
		}, false);
	}

	/// <summary>
	/// The caller's array is kept as it is, not copied; the cached measurer and font manager are
	/// cleared under the lock so the next font lookup rebuilds them.
	/// </summary>
	public void SetValues(string[] values, bool includeSubfolders)
	{
		if (values == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187840318));
		}
		lock (this.syncRoot)
		{
			this.values = values;
			this.includeSubfolders = includeSubfolders;
			this.fontManager = null;
			this.measurer = null;
		}
	}

	/// <summary>
	/// Returns a copy, so changes made by a caller do not reach the stored array.
	/// </summary>
	public string[] GetValues()
	{
		return (string[])this.values.Clone();
	}

	public void Reset()
	{
		string[] empty = new string[0];
		this.SetValues(empty, true);
		this.rules.Clear();
		this.label = StringPool.Lookup(-187825993);
	}

	/// <summary>
	/// Content types are compared in lower case, so a second rule for "Font/TTF" after "font/ttf"
	/// is ignored and the first one stays; a font manager that is already built is not cleared
	/// here.
	/// </summary>
	public void AddRule(string contentType, string payload)
	{
		lock (this.syncRoot)
		{
			if (this.FindRule(contentType) != null)
			{
				return;
			}
			EncodedBlob item = new EncodedBlob();
			item.SetPayload(payload);
			item.SetContentType(contentType.ToLower());
			this.rules.Add(item);
		}
	}

	public EncodedBlob FindRule(string contentType)
	{
		contentType = contentType.ToLower();
		foreach (EncodedBlob rule in this.rules)
		{
			if (rule.GetContentType() == contentType)
			{
				return rule;
			}
		}
		return null;
	}

	/// <summary>
	/// Double-checked locking: the field is tested again inside the lock so two threads racing on
	/// first use build only one manager.
	/// </summary>
	protected override FontManager GetFontFamily()
	{
		if (this.fontManager == null)
		{
			lock (this.syncRoot)
			{
				if (this.fontManager == null)
				{
					this.fontManager = this.CreateFontManager();
				}
			}
		}
		return this.fontManager;
	}

	[ToggleAttribute(false)]
	private FontManager CreateFontManager()
	{
		// Folders and flag are copied under the lock so the slow file scan below runs without
		// holding it.
		string[] folders = null;
		bool recursive;
		lock (this.syncRoot)
		{
			folders = this.GetValues();
			recursive = this.includeSubfolders;
		}
		// The dictionary removes duplicate paths; arrayList is not cleared between folders, so
		// files from earlier folders are added again and the dictionary absorbs the repeats.
		IDictionary dictionary = new Dictionary<string, string>();
		ArrayList arrayList = DiagnosticsHelper.CreateList();
		foreach (string folder in folders)
		{
			if (!IoUtil.IsNotNullOrEmpty(folder))
			{
				continue;
			}
			DiagnosticsHelper.CollectFiles(folder, recursive, arrayList);
			foreach (string item in arrayList)
			{
				dictionary[item] = item;
			}
			// When this folder matches the folder DiagnosticsHelper has cached, the files gathered
			// so far are handed to its cache and later folders are not scanned.
			if (DiagnosticsHelper.HasCachedFolder() && DiagnosticsHelper.GetCachedFolder() == folder)
			{
				DiagnosticsHelper.CacheFiles(dictionary);
				break;
			}
		}
		// Rules go first, then files: with 2 rules and 3 distinct files the array holds 5 sources,
		// rules at 0–1 and FileSource items at 2–4.
		FileSourceBase[] sources = new FileSourceBase[this.rules.Count + dictionary.Count];
		int index = 0;
		foreach (EncodedBlob rule in this.rules)
		{
			sources[index] = rule;
			index++;
		}
		foreach (string key in dictionary.Keys)
		{
			sources[index] = new FileSource(key);
			index++;
		}
		return new FontManager(sources);
	}

	public static SettingsStore Default()
	{
		return defaultStore;
	}

	public ArrayList GetRules()
	{
		return this.rules;
	}
}
