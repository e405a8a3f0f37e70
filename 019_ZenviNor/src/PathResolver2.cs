/*
 * Finds a substitute font for text that a given font cannot draw, using name lists read from XML
 * config files. Configs are loaded only when a lookup first finds missing characters: each config
 * path points to a directory of numbered XML files, which fill three table groups that are then
 * merged into indexes searched without regard to case. A lookup first tries the fonts listed for
 * the original font's description in the primary index. If none of them covers every character,
 * the secondary index maps the description to a group, and the search keeps the font in that
 * group's tertiary list that leaves the fewest characters missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

internal sealed class PathResolver2 : ISettingsMerger {
	/// <summary>
	/// Turns candidate names into fonts; the constructor does not check it for null.
	/// </summary>
	private FontRegistry fontRegistry;
	/// <summary>
	/// Null until EnsureLoaded builds it; it is never rebuilt after that, so config files changed
	/// later are not read again.
	/// </summary>
	private PathResolver2.LookupTables lookupTables;
	private readonly string[] configPaths;

	public PathResolver2(string[] configPaths, FontRegistry registry) {
		if (configPaths == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-922951987));

		this.configPaths = configPaths;
		fontRegistry = registry;
	}

	private static readonly string[] reservedNames = new string[2] {
		ResourceStrings2.GetString(-922951982),
		ResourceStrings2.GetString(-923709019)
	};
	/// <summary>
	/// Group searched in the tertiary index when the secondary index gives no group for the font's
	/// description.
	/// </summary>
	private static readonly string defaultGroupKey = ResourceStrings2.GetString(-922952005);
	/// <summary>
	/// Returns null when the text needs no fallback or no candidate does better than the original
	/// font. With a null font, every character, whitespace included, counts as missing, and both
	/// description lookups return null, so only the default group is searched. Example: the text
	/// has three uncovered characters; a candidate missing 2 becomes the result, a later one
	/// missing 1 replaces it, and one missing 0 ends the search at once. A candidate missing 3 or
	/// more never qualifies.
	/// </summary>
	public IShapeDocument FindFallbackFont(string text, IShapeDocument font, FontFlags2 flags) {
		List<char> missing;
		if (font != null)
			missing = GetMissingChars(text, font);
		else
			missing = new List<char>(text);
		if (missing.Count == 0)
			return null;

		EnsureLoaded();

		IShapeDocument result = null;
		// This pass accepts only a font that covers every non-whitespace character; a font that
		// covers only some of them is not kept here.
		List<string> candidates = FindGroup(font?.GetDescription(), lookupTables.GetPrimaryIndex());
		if (candidates != null) {
			foreach (string name in candidates) {
				IShapeDocument candidate = fontRegistry.ResolveFont(name, CacheSource.ConvertFlags(flags));
				if (candidate != null && GetMissingChars(text, candidate).Count == 0) {
					result = candidate;
					break;
				}
			}
		}
		if (result == null) {
			string groupKey = defaultGroupKey;
			List<string> groups = FindGroup(font?.GetDescription(), lookupTables.GetSecondaryIndex());
			if (groups != null && groups.Count > 0) {
				groupKey = groups[0];
			}
			List<string> fallbacks = FindGroup(groupKey, lookupTables.GetTertiaryIndex());
			if (fallbacks != null && fallbacks.Count > 0) {
				// bestMissing is read only after result has been set, so its starting value of
				// zero never decides a choice.
				int bestMissing = 0;
				foreach (string name in fallbacks) {
					IShapeDocument candidate = fontRegistry.ResolveFont(name, CacheSource.ConvertFlags(flags));
					if (candidate != null) {
						int missingCount = GetMissingChars(text, candidate).Count;
						if (missingCount == 0) {
							result = candidate;
							break;
						}
						if (missingCount < missing.Count && (result == null || missingCount < bestMissing)) {
							result = candidate;
							bestMissing = missingCount;
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Scans the index in order and compares keys without regard to case. It returns the stored
	/// list itself, so callers must not change it. A null or empty key, or a null index, gives
	/// null.
	/// </summary>
	private static List<string> FindGroup(string key, Dictionary<string, List<string>> index) {
		if (string.IsNullOrEmpty(key))
			return null;
		if (index == null)
			return null;
		foreach (KeyValuePair<string, List<string>> pair in index) {
			if (string.Equals(key, pair.Key, StringComparison.OrdinalIgnoreCase)) {
				List<string> values = pair.Value;
				return values;
			}
		}
		return null;
	}

	/// <summary>
	/// Runs only on first need; every config path adds to the same groups, so several configs feed
	/// one set of indexes.
	/// </summary>
	private void EnsureLoaded() {
		if (lookupTables == null) {
			PathResolver2.SourceGroups groups = new PathResolver2.SourceGroups();
			foreach (string path in configPaths)
				LoadConfig(path, groups);
			lookupTables = new PathResolver2.LookupTables();
			lookupTables.SetPrimaryIndex(groups.GetPrimary().MergeAll());
			lookupTables.SetSecondaryIndex(groups.GetSecondary().MergeAll());
			lookupTables.SetTertiaryIndex(groups.GetTertiary().MergeAll());
		}
	}

	/// <summary>
	/// Whitespace is never reported; a character counts as missing when the font's palette entry
	/// for it has value 0. A repeated character is listed once for each time it appears, so the
	/// counts compare totals of occurrences.
	/// </summary>
	private static List<char> GetMissingChars(string text, IShapeDocument font) {
		List<char> result = new List<char>();
		foreach (char c in text) {
			if (char.IsWhiteSpace(c))
				continue;
			if (((IntegerKey)font.GetPalette().GetEntry(c)).GetValue() == 0)
				result.Add(c);
		}
		return result;
	}

	/// <summary>
	/// A missing file, an absent or empty directory node, or a directory that does not exist adds
	/// nothing. Any exception is swallowed, so one bad config does not stop the others from
	/// loading.
	/// </summary>
	private static void LoadConfig(string configPath, PathResolver2.SourceGroups set) {
		try {
			if (!File.Exists(configPath))
				return;
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(configPath);
			XmlNode directoryNode = document.SelectSingleNode(ResourceStrings2.GetString(-922952054));
			if (directoryNode == null || string.IsNullOrEmpty(directoryNode.InnerText))
				return;
			// The directory is taken relative to the config file's folder; if the node text is a
			// rooted path, Path.Combine uses it as it is.
			string directory = Path.Combine(Path.GetDirectoryName(configPath), directoryNode.InnerText);
			if (!Directory.Exists(directory))
				return;
			LoadDirectory(directory, set);
		}
		catch (Exception) {
		}
	}

	private static void LoadDirectory(string directory, PathResolver2.SourceGroups set) {
		string[] files = Directory.GetFiles(directory);
		// Sorting fixes the load order, which sets the order names are appended to each list and
		// so their priority in lookups.
		Array.Sort(files);
		foreach (string file in files) {
			string fileName = Path.GetFileName(file);
			// A name must begin with two digits, and the first digit chooses the table: "30x" goes
			// to primary, "45x" to secondary, "61x" to tertiary, and any other name is ignored.
			if (fileName.Length < 2 || !char.IsDigit(fileName[0]) || !char.IsDigit(fileName[1]))
				continue;
			switch (fileName[0]) {
				case '3':
					LoadPrimary(file, set);
					break;
				case '4':
					LoadSecondary(file, set);
					break;
				case '6':
					LoadTertiary(file, set);
					break;
				default:
					break;
			}
		}
	}

	private static void LoadPrimary(string file, PathResolver2.SourceGroups set) {
		LoadTable(file, set.GetPrimary());
	}

	private static void LoadSecondary(string file, PathResolver2.SourceGroups set) {
		LoadTable(file, set.GetSecondary());
	}

	private static void LoadTertiary(string file, PathResolver2.SourceGroups set) {
		LoadTable(file, set.GetTertiary());
	}

	/// <summary>
	/// Entries added before an exception stay in destination, because the exception is caught only
	/// after they were added.
	/// </summary>
	private static void LoadTable(string file, PathResolver2.TableSet destination) {
		try {
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(file);
			foreach (XmlNode collectionNode in document.SelectNodes(ResourceStrings2.GetString(-922952095))) {
				XmlNode compositeNode = collectionNode.SelectSingleNode(ResourceStrings2.GetString(-922767881));
				if (compositeNode == null)
					continue;
				// The code must be the node's first child and must be text; an element child or an
				// empty node skips the whole entry.
				if (!compositeNode.HasChildNodes || compositeNode.FirstChild.NodeType != XmlNodeType.Text)
					continue;
				string code = compositeNode.FirstChild.Value;
				List<string> texts = new List<string>();
				string[] texfmt = new string[3] {
					ResourceStrings2.GetString(-922951945),
					ResourceStrings2.GetString(-923329222),
					ResourceStrings2.GetString(-922951942)
				};
				for (int idx = 0; idx < texfmt.Length; idx++) {
					string precision = texfmt[idx];
					// Collects the text children of the nodes that the format string selects once
					// the current precision is filled into it.
					foreach (XmlNode patchNode in collectionNode.SelectNodes(string.Format(ResourceStrings2.GetString(-922952070), precision))) {
						if (patchNode.HasChildNodes && patchNode.FirstChild.NodeType == XmlNodeType.Text)
							texts.Add(patchNode.FirstChild.Value);
					}
					destination.AddEntry(precision, code, texts);
				}
			}
		}
		catch (Exception) {
		}
	}

	/// <summary>
	/// Holds the raw tables from all config files until EnsureLoaded merges each group into one
	/// index.
	/// </summary>
	private sealed class SourceGroups {
		private readonly PathResolver2.TableSet primary = new PathResolver2.TableSet();
		private readonly PathResolver2.TableSet secondary = new PathResolver2.TableSet();
		private readonly PathResolver2.TableSet tertiary = new PathResolver2.TableSet();

		public PathResolver2.TableSet GetPrimary() {
			return primary;
		}

		public PathResolver2.TableSet GetSecondary() {
			return secondary;
		}

		public PathResolver2.TableSet GetTertiary() {
			return tertiary;
		}
	}

	private sealed class LookupTables {
		private Dictionary<string, List<string>> primaryIndex;
		private Dictionary<string, List<string>> secondaryIndex;
		private Dictionary<string, List<string>> tertiaryIndex;

		public Dictionary<string, List<string>> GetPrimaryIndex() {
			return primaryIndex;
		}

		public void SetPrimaryIndex(Dictionary<string, List<string>> value) {
			primaryIndex = value;
		}

		public Dictionary<string, List<string>> GetSecondaryIndex() {
			return secondaryIndex;
		}

		public void SetSecondaryIndex(Dictionary<string, List<string>> value) {
			secondaryIndex = value;
		}

		public Dictionary<string, List<string>> GetTertiaryIndex() {
			return tertiaryIndex;
		}

		public void SetTertiaryIndex(Dictionary<string, List<string>> value) {
			tertiaryIndex = value;
		}
	}

	/// <summary>
	/// Keeps one table per precision string, each keyed by code; MergeAll folds the three into a
	/// single index.
	/// </summary>
	private sealed class TableSet {
		private readonly Dictionary<string, List<string>> firstTable = new Dictionary<string, List<string>>();
		private readonly Dictionary<string, List<string>> secondTable = new Dictionary<string, List<string>>();
		private readonly Dictionary<string, List<string>> thirdTable = new Dictionary<string, List<string>>();

		/// <summary>
		/// A precision that matches none of the three known strings is dropped.
		/// </summary>
		public void AddEntry(string precision, string code, List<string> texts) {
			if (precision == ResourceStrings2.GetString(-922951945)) {
				AddTexts(firstTable, code, texts);
				return;
			}
			if (precision == ResourceStrings2.GetString(-923329222)) {
				AddTexts(secondTable, code, texts);
				return;
			}
			if (precision != ResourceStrings2.GetString(-922951942))
				return;
			AddTexts(thirdTable, code, texts);
		}

		/// <summary>
		/// Merges the first, second and third tables in that order and removes repeated names under
		/// each key, keeping the order in which names first appear. Example: first {a:[x,y]} and
		/// third {a:[y,z]} give {a:[x,y,z]}. Keys match here with the dictionary's default
		/// case-sensitive comparer; only FindGroup ignores case.
		/// </summary>
		public Dictionary<string, List<string>> MergeAll() {
			Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
			Dictionary<string, List<string>>[] collections = new Dictionary<string, List<string>>[] {
				firstTable,
				secondTable,
				thirdTable
			};
			foreach (Dictionary<string, List<string>> collection in collections) {
				foreach (KeyValuePair<string, List<string>> pair in collection) {
					List<string> list;
					if (!result.TryGetValue(pair.Key, out list)) {
						list = new List<string>();
						result.Add(pair.Key, list);
					}
					foreach (string text in pair.Value) {
						if (!list.Contains(text))
							list.Add(text);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// A new code gets a copy of texts; for a code already present, texts are appended without
		/// removing repeats, which MergeAll does later. An empty code or empty texts add nothing.
		/// </summary>
		private static void AddTexts(Dictionary<string, List<string>> destination, string code, List<string> texts) {
			if (string.IsNullOrEmpty(code))
				return;
			if (texts == null || texts.Count == 0)
				return;
			List<string> existing;
			if (!destination.TryGetValue(code, out existing)) {
				destination.Add(code, new List<string>(texts));
				return;
			}
			existing.AddRange(texts);
		}
	}
}
