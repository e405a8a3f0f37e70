/// <summary>
/// Finds bookmark-style attribute references in an element tree, renames each to a numbered entry
/// and later records where each key appears in saved HTML. IndexBookmarks must run first to fill
/// referenceGroups. ApplyReferences then stamps part index, part position and byte offset on every
/// entry of a matched key, and ReplaceAll lets each entry rewrite the HTML. One key can map to
/// several entries, and all of them are updated together.
/// </summary>
internal abstract class LinkIndex<TTarget> where TTarget : ReferenceTarget2 {
	internal StringKeyedDictionary<System.Collections.Generic.List<TTarget>> referenceGroups;
	private readonly ZenbeMex.Saving.HtmlSaveOptions saveOptions;
	/// <summary>
	/// This counter grows across all keys, so every entry made by this index gets a distinct
	/// number.
	/// </summary>
	private int nextIndex;

	protected abstract TTarget CreateEntry(int index);

	internal LinkIndex(ZenbeMex.Saving.HtmlSaveOptions options) {
		saveOptions = options;
		referenceGroups = new StringKeyedDictionary<System.Collections.Generic.List<TTarget>>();
		nextIndex = 0;
	}
	internal void IndexBookmarks(ElementBase4 element) {
		if (element.GetTagName() == StringTable.Get(1247024265)) {
			IOutputItem attribute = element.GetAttributes()[StringTable.Get(1247103682)];
			if (attribute != null) {
				string key;
				int separator = attribute.GetValue().IndexOf(StringTable.Get(1247086518), System.StringComparison.Ordinal);
				if (separator != -1) {
					TTarget target = CreateEntry(nextIndex++);
					// The key is everything after the first separator, and the attribute value is
					// replaced by the entry's name.
					key = attribute.GetValue().Substring(separator + 1);
					if (!referenceGroups.ContainsKey(key)) {
						referenceGroups.Add(key, new System.Collections.Generic.List<TTarget>());
					}
					referenceGroups[key].Add(target);
					element.GetAttributes().Remove(StringTable.Get(1247103682));
					NamedAttribute replacement = new NamedAttribute(StringTable.Get(1247103682), target.GetName());
					element.GetAttributes().Add((IOutputItem)replacement);
				}
			}
		}
		foreach (LayoutNode9 child in element.GetChildren()) {
			if (child is ElementBase4) {
				IndexBookmarks((ElementBase4)child);
			}
		}
	}
	internal void ApplyReferences(string html, int partIndex, int partPosition) {
		foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(html, StringTable.Get(1247788463))) {
			int start = match.Index + match.Length;
			int length = html.IndexOf(StringTable.Get(1247037905), start, System.StringComparison.Ordinal) - start;
			string key = html.Substring(start, length);
			System.Collections.Generic.List<TTarget> targets = referenceGroups[key];
			if (targets != null) {
				string prefix = html.Substring(0, match.Index);
				// The offset is counted in encoded bytes, not characters. With a
				// one-byte-per-character encoding it equals match.Index, while any multi-byte
				// character before the match pushes it higher.
				int byteOffset = saveOptions.Encoding.GetByteCount(prefix);
				foreach (TTarget target in targets) {
					target.SetPartIndex(partIndex);
					target.SetPartPosition(partPosition);
					target.SetByteOffset(byteOffset);
				}
			}
		}
	}
	internal string ReplaceAll(string html) {
		foreach (string key in referenceGroups.Keys()) {
			foreach (TTarget target in referenceGroups[key]) {
				html = target.ApplyTo(html);
			}
		}
		return html;
	}
}
