/// <summary>
/// Keeps two parallel lists, names and items, and Add(IIdentifiable) appends an item together with
/// its id. GetCount and both indexers are sized by names, and an out-of-range index gives null
/// instead of throwing. Enumerating as strings yields names, enumerating as IIdentifiable yields
/// items, and GetSummary joins the item ids.
/// </summary>
internal sealed class ItemCollection2 : IStringList, System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<IIdentifiable> {
    private System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();

    private System.Collections.Generic.List<IIdentifiable> items = new System.Collections.Generic.List<IIdentifiable>();

    [System.Runtime.CompilerServices.SpecialName]
    public string GetSummary() {
        // An empty collection gives an empty string. Otherwise the separator goes between ids, so
        // three items give id0, sep, id1, sep, id2.
        if (this.GetCount() == 0L) {
            return string.Empty;
        }
        var stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(items[0].GetId());
        var num = 1;
        while (num < this.GetCount()) {
            stringBuilder.Append(StringTable.GetString(1522931808));
            stringBuilder.Append(items[num].GetId());
            num++;
        }
        return stringBuilder.ToString();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long GetCount() {
        return names.Count;
    }

    string IStringList.this[int a] {
        get {
            if (a < 0 || a > names.Count - 1) {
                return null;
            }
            return names[a];
        }
    }

    [System.Runtime.CompilerServices.IndexerName("ItemAt")]
    public IIdentifiable this[int a] {
        get {
            if (a < 0 || a > names.Count - 1) {
                return null;
            }
            return items[a];
        }
    }

    /// <summary>
    /// Removes the first entry whose name equals a from both lists at the same index, which keeps
    /// them aligned. A name that is not present changes nothing.
    /// </summary>
    public void Add(string a) {
        var num = names.IndexOf(a);
        if (num != -1) {
            names.RemoveAt(num);
            items.RemoveAt(num);
        }
    }

    /// <summary>
    /// Appends a to names only when it is not already present; items gets no matching entry.
    /// </summary>
    public void Remove(string a) {
        if (names.IndexOf(a) == -1) {
            names.Add(a);
        }
    }

    /// <summary>
    /// Appending to both lists together is what pairs names[i] with the id of items[i].
    /// </summary>
    public void Add(IIdentifiable a) {
        items.Add(a);
        names.Add(a.GetId());
    }

    /// <summary>
    /// Returns true for the first item whose Matches accepts the context. An empty collection gives
    /// false.
    /// </summary>
    public bool ContainsMatching(MediaQueryContext a) {
        var enumerator = items.GetEnumerator();
        bool result;
        while (enumerator.MoveNext()) {
            var item = enumerator.Current;
            if (item.Matches(a)) {
                result = true;
                return result;
            }
        }
        result = false;
        return result;
    }

    public System.Collections.Generic.IEnumerator<string> GetEnumerator() {
        return names.GetEnumerator();
    }

    System.Collections.Generic.IEnumerator<IIdentifiable> System.Collections.Generic.IEnumerable<IIdentifiable>.GetEnumerator() {
        return items.GetEnumerator();
    }

    /// <summary>
    /// The non-generic enumerator yields the names.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return this.GetEnumerator();
    }
}
