/// <summary>
/// Holds ListData entries keyed by list id, plus a separate id list that records insertion order.
/// GetAll and GetIdsNotIn follow that order. Add and MergeFrom overwrite entries with the same id,
/// while AddMissing takes only ids not yet present and keeps existing entries.
/// </summary>
internal sealed class ListDataCollection {
    private readonly IntList ids;
    private readonly IndexedList<ListData> lists;
    internal ListDataCollection() {
        ids = new IntList();
        lists = new IndexedList<ListData>();
    }
    internal ListData Get(int id) {
        return lists[id];
    }
    internal System.Collections.Generic.List<ListData> GetAll() {
        System.Collections.Generic.List<ListData> result = new System.Collections.Generic.List<ListData>();
        for (int i = 0; i < ids.Count(); i++) {
            int id = ids[i];
            ListData list = Get(id);
            result.Add(list);
        }
        return result;
    }
    /// <summary>
    /// Returns this collection's ids, in order, that do not appear in exclude.
    /// </summary>
    internal IntList GetIdsNotIn(IntList exclude) {
        IntList result = new IntList();
        for (int i = 0; i < ids.Count(); i++) {
            int id = ids[i];
            if (!exclude.Contains(id)) {
                result.Add(id);
            }
        }
        return result;
    }
    internal void Add(ListData list) {
        // The id is recorded once, so re-adding an id replaces its entry without changing its
        // place in the order.
        if (!ids.Contains(list.ListId())) {
            ids.Add(list.ListId());
        }
        lists[list.ListId()] = list;
    }
    internal void MergeFrom(ListDataCollection other) {
        for (int i = 0; i < other.ids.Count(); i++) {
            int id = other.ids[i];
            if (!ids.Contains(id)) {
                ids.Add(id);
            }
            ListData list = other.lists[id];
            lists[id] = list;
        }
    }
    internal void AddMissing(ListDataCollection other) {
        for (int i = 0; i < other.ids.Count(); i++) {
            int id = other.ids[i];
            if (!ids.Contains(id)) {
                ids.Add(id);
                ListData list = other.lists[id];
                lists.Add(id, list);
            }
        }
    }
    /// <summary>
    /// Each id is removed from both stores so the order list and the keyed entries stay in step.
    /// </summary>
    internal void Remove(IntList removed) {
        for (int i = 0; i < removed.Count(); i++) {
            int id = removed[i];
            ids.Remove(id);
            lists.Remove(id);
        }
    }
}
