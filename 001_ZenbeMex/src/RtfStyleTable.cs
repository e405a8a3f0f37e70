/// <summary>
/// Keeps an indexed list of ColorValue2 entries, each with an optional ThemeColorInfo in a parallel
/// list, plus a map from value to index so GetOrAddIndex can reuse an existing entry. Add and
/// AddEntry append without checking for duplicates. Out-of-range lookups return ColorValue2.Default
/// or null instead of throwing, and passing true to the constructor puts Default at index 0.
/// </summary>
internal sealed class RtfStyleTable {
	private readonly System.Collections.Generic.List<ColorValue2> values = new System.Collections.Generic.List<ColorValue2>();

	private readonly System.Collections.Generic.List<ThemeColorInfo> themeInfos = new System.Collections.Generic.List<ThemeColorInfo>();

	private readonly SeriesIndexMap<ColorValue2> indexByValue = new SeriesIndexMap<ColorValue2>();

	internal int GetOrAddIndex(ColorValue2 value) {
		int index = this.indexByValue[value];
		if (!SeriesIndexMap<ColorValue2>.IsNotFound(index)) {
			return index;
		}
		return this.Add(value);
	}

	internal int Add(ColorValue2 value) => this.AddEntry(value, (ThemeColorInfo)null);

	internal int AddEntry(ColorValue2 value, ThemeColorInfo info) {
		this.values.Add(value);
		int index = this.values.Count - 1;
		this.indexByValue[value] = index;
		this.themeInfos.Add(info);
		return index;
	}

	internal int GetCount() => this.values.Count;

	[System.Runtime.CompilerServices.IndexerName("Value")]
	internal ColorValue2 this[int index] {
		get {
			if (index < 0 || index >= this.values.Count) {
				return ColorValue2.Default;
			}
			return this.values[index];
		}
	}

	internal ThemeColorInfo GetData(int index) {
		if (index < 0 || index >= this.values.Count) {
			return null;
		}
		return this.themeInfos[index];
	}

	internal RtfStyleTable(bool addDefault) {
		if (addDefault) {
			this.Add(ColorValue2.Default);
		}
	}
}
