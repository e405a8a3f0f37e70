/*
 * Merges a source SearchIndex4 into a target. The constructor works out which folders, documents,
 * child nodes, slots, postings and words are new, and gives each new item an id from counters that
 * start at the target's next-id values. WriteTo then applies the result to an index. A document
 * whose path already exists in the target gets -1 in sourceIdMap, as do all nodes under it, so its
 * slots and postings are skipped. The merge steps must run in the constructor's order, because
 * slots need folderIdMap and sourceIdMap and postings need sourceIdMap.
 */
using System;
using System.Collections.Generic;

internal sealed class ModelMerger
{
	private int nextDocumentId;

	private int nextWordId;

	private int nextPartId;

	private int nextPageId;

	private Dictionary<string, int> addedDocumentIds = new Dictionary<string, int>();

	/// <summary>
	/// Maps a source document or node id to its new id, or to -1 when the document already exists
	/// in the target or sits beneath one that does.
	/// </summary>
	private Dictionary<int, int> sourceIdMap = new Dictionary<int, int>();

	/// <summary>
	/// Maps a source document id to its target id: the existing id for a path already present,
	/// otherwise the newly assigned one. Child nodes are not recorded here.
	/// </summary>
	private Dictionary<int, int> sourceToMatchMap = new Dictionary<int, int>();

	private Dictionary<string, int> addedFolderIds = new Dictionary<string, int>();

	/// <summary>
	/// Maps a source folder id to a target folder id, existing or new. MergeSlots reads this map,
	/// so MergeFolders must run first.
	/// </summary>
	private Dictionary<int, int> folderIdMap = new Dictionary<int, int>();

	/// <summary>
	/// Maps a new slot id to a pair of (new parent document id, target folder id).
	/// </summary>
	private Dictionary<int, KeyValuePair<int, int>> addedSlots = new Dictionary<int, KeyValuePair<int, int>>();

	private Dictionary<int, int> slotIdMap = new Dictionary<int, int>();

	/// <summary>
	/// Maps a new child node id to (new parent id, the node's value copied from the source).
	/// </summary>
	private Dictionary<int, KeyValuePair<int, string>> addedNodes = new Dictionary<int, KeyValuePair<int, string>>();

	private Dictionary<int, List<int>> addedChildIds = new Dictionary<int, List<int>>();

	private List<IndexedDocument> addedDocuments = new List<IndexedDocument>();

	private List<string> addedWords = new List<string>();

	private Dictionary<int, int> addedLengths = new Dictionary<int, int>();

	/// <summary>
	/// Source ids of every copied document and child node, in the order their new ids were handed
	/// out.
	/// </summary>
	private List<int> sourceIdList = new List<int>();

	/// <summary>
	/// Maps a source posting's PositionId to a new link id, or to -1 when the posting's document is
	/// skipped.
	/// </summary>
	private Dictionary<int, int> linkIdMap = new Dictionary<int, int>();

	public ModelMerger(SearchIndex4 target, SearchIndex4 source)
	{
		// The four counters are bumped as new items are assigned, and WriteTo stores them back.
		nextWordId = target.GetNextWordId();
		nextDocumentId = target.GetNextDocumentId();
		nextPartId = target.GetNextPartId();
		nextPageId = target.GetNextPageId();
		MergeFolders(target, source);
		MergeDocuments(target, source);
		MergeSlots(target, source);
		MergePostings(target, source);
		// Each check scans the target list with List.Contains. A word that appears twice in the
		// source list and not in the target is added twice.
		foreach (string item in source.GetWords())
		{
			if (!target.GetWords().Contains(item))
			{
				addedWords.Add(item);
			}
		}
	}

	public Dictionary<int, int> GetSourceToMatchMap()
	{
		return sourceToMatchMap;
	}

	public int GetNodeCount()
	{
		// Returns the slot counter after merging: the target's next slot id plus the number of
		// slots added.
		return nextPartId;
	}

	public void Release()
	{
		addedDocumentIds = null;
		sourceIdMap = null;
		sourceToMatchMap = null;
		addedFolderIds = null;
		folderIdMap = null;
		addedSlots = null;
		slotIdMap = null;
		addedNodes = null;
		addedChildIds = null;
		addedDocuments = null;
		addedWords = null;
		addedLengths = null;
		sourceIdList = null;
		linkIdMap = null;
	}

	public int GetMappedId(int id)
	{
		if (!slotIdMap.ContainsKey(id))
		{
			return -1;
		}
		return slotIdMap[id];
	}

	public int GetLinkId(int id)
	{
		// Unlike GetMappedId and GetSourceId, this does not return -1 for an unknown id; the
		// lookup throws KeyNotFoundException.
		return linkIdMap[id];
	}

	public int GetSourceId(int id)
	{
		if (!sourceIdMap.ContainsKey(id))
		{
			return -1;
		}
		return sourceIdMap[id];
	}

	public bool HasMappedId(int id)
	{
		return slotIdMap.ContainsKey(id);
	}

	public List<int> GetSourceIdList()
	{
		return sourceIdList;
	}

	/// <summary>
	/// Every added entry is inserted with Dictionary.Add, so writing into an index that already
	/// holds any of these keys, or writing twice, throws ArgumentException.
	/// </summary>
	public void WriteTo(SearchIndex4 index)
	{
		index.SetNextDocumentId(nextDocumentId);
		index.SetNextWordId(nextWordId);
		index.SetNextPartId(nextPartId);
		index.SetNextPageId(nextPageId);
		Dictionary<string, int> dictionary = index.GetDocumentIds();
		Dictionary<int, string> dictionary2 = index.GetPathsById();
		foreach (KeyValuePair<string, int> item2 in addedDocumentIds)
		{
			KeyValuePair<string, int> item = item2;
			dictionary.Add(item.Key, item.Value);
			dictionary2.Add(item.Value, item.Key);
		}
		Dictionary<string, int> dictionary3 = index.GetFolderIds();
		Dictionary<int, string> dictionary4 = index.GetFolderPaths();
		foreach (KeyValuePair<string, int> item3 in addedFolderIds)
		{
			dictionary3.Add(item3.Key, item3.Value);
			dictionary4.Add(item3.Value, item3.Key);
		}
		Dictionary<int, KeyValuePair<int, int>> dictionary5 = index.GetDocumentSlots();
		Dictionary<int, List<int>> slotChildren = index.GetSlotChildren();
		// Each new slot is also appended to its parent document's list in the slot children, and a
		// list is created for a parent seen for the first time.
		foreach (KeyValuePair<int, KeyValuePair<int, int>> item4 in addedSlots)
		{
			dictionary5.Add(item4.Key, item4.Value);
			if (slotChildren.ContainsKey(item4.Value.Key))
			{
				slotChildren[item4.Value.Key].Add(item4.Key);
			}
			else
			{
				List<int> list = new List<int>();
				list.Add(item4.Key);
				slotChildren.Add(item4.Value.Key, list);
			}
		}
		index.AddDocuments(addedDocuments);
		Dictionary<int, KeyValuePair<int, string>> dictionary6 = index.GetDocumentNodes();
		Dictionary<int, List<int>> dictionary7 = index.GetChildIds();
		foreach (KeyValuePair<int, KeyValuePair<int, string>> item5 in addedNodes)
		{
			dictionary6.Add(item5.Key, item5.Value);
		}
		foreach (KeyValuePair<int, List<int>> item6 in addedChildIds)
		{
			dictionary7.Add(item6.Key, item6.Value);
		}
		List<string> list2 = index.GetWords();
		foreach (string item7 in addedWords)
		{
			list2.Add(item7);
		}
		Dictionary<int, int> dictionary8 = index.GetDocumentLengths();
		foreach (KeyValuePair<int, int> item8 in addedLengths)
		{
			dictionary8.Add(item8.Key, item8.Value);
		}
	}

	/// <summary>
	/// Example: the counter starts at 10 and new source document 1 has a child 3. Document 1 gets
	/// 10 and the child gets 11, giving sourceIdMap 1→10 and 3→11, while sourceToMatchMap gets only
	/// 1→10. A source document 2 whose path has target id 5 gives 2→-1 and 2→5.
	/// </summary>
	private void MergeDocuments(SearchIndex4 target, SearchIndex4 source)
	{
		Dictionary<string, int> targetIds = target.GetDocumentIds();
		foreach (KeyValuePair<string, int> item in source.GetDocumentIds())
		{
			string key = item.Key;
			int value = item.Value;
			int newId;
			int matchId;
			if (targetIds.ContainsKey(key))
			{
				newId = -1;
				matchId = targetIds[key];
				// The children are marked -1 recursively, so MergeSlots and MergePostings skip
				// them.
				MarkChildrenSkipped(source, value);
			}
			else
			{
				newId = nextWordId;
				matchId = nextWordId;
				nextWordId++;
				addedDocumentIds.Add(key, newId);
				sourceIdList.Add(value);
				// The IndexedDocument is copied only if the source holds one for this path, but
				// the length lookup must succeed for every new document.
				if (source.GetDocuments().ContainsKey(key))
				{
					IndexedDocument document = source.GetDocuments()[key];
					addedDocuments.Add(document);
				}
				int length = source.GetDocumentLengths()[value];
				addedLengths.Add(newId, length);
				CopyChildren(source, newId, value);
			}
			sourceIdMap.Add(value, newId);
			sourceToMatchMap.Add(value, matchId);
		}
	}

	/// <summary>
	/// Walks the child tree depth first. Add throws if the same node id is reached twice.
	/// </summary>
	private void MarkChildrenSkipped(SearchIndex4 index, int parentId)
	{
		if (index.GetChildIds().ContainsKey(parentId))
		{
			List<int> list = index.GetChildIds()[parentId];
			int count = list.Count;
			for (int i = 0; i < count; i++)
			{
				int childId = list[i];
				sourceIdMap.Add(childId, -1);
				MarkChildrenSkipped(index, childId);
			}
		}
	}

	/// <summary>
	/// Depth first, each child takes the next id from the same counter as documents, before its own
	/// children are numbered. The parent's new child list is stored after all its children are
	/// done.
	/// </summary>
	private void CopyChildren(SearchIndex4 index, int newParentId, int sourceParentId)
	{
		if (index.GetChildIds().ContainsKey(sourceParentId))
		{
			List<int> list = index.GetChildIds()[sourceParentId];
			int count = list.Count;
			List<int> list2 = new List<int>();
			for (int i = 0; i < count; i++)
			{
				int sourceId = list[i];
				int newId = nextWordId;
				nextWordId++;
				string value = index.GetDocumentNodes()[sourceId].Value;
				list2.Add(newId);
				addedNodes.Add(newId, new KeyValuePair<int, string>(newParentId, value));
				sourceIdList.Add(sourceId);
				sourceIdMap.Add(sourceId, newId);
				int length = index.GetDocumentLengths()[sourceId];
				addedLengths.Add(newId, length);
				CopyChildren(index, newId, sourceId);
			}
			addedChildIds.Add(newParentId, list2);
		}
	}

	private void MergeFolders(SearchIndex4 target, SearchIndex4 source)
	{
		Dictionary<string, int> targetFolders = target.GetFolderIds();
		foreach (KeyValuePair<string, int> item in source.GetFolderIds())
		{
			string key = item.Key;
			int value = item.Value;
			int folderId;
			if (targetFolders.ContainsKey(key))
			{
				folderId = targetFolders[key];
			}
			else
			{
				folderId = nextDocumentId;
				nextDocumentId++;
				addedFolderIds.Add(key, folderId);
			}
			folderIdMap.Add(value, folderId);
		}
	}

	private void MergeSlots(SearchIndex4 target, SearchIndex4 source)
	{
		Dictionary<int, List<int>> targetSlots = target.GetSlotChildren();
		foreach (KeyValuePair<int, List<int>> item in source.GetSlotChildren())
		{
			int key = item.Key;
			List<int> sourceSlots = item.Value;
			// The keys here are source document ids, and a key missing from sourceIdMap makes this
			// lookup throw.
			int mappedId = sourceIdMap[key];
			if (mappedId < 0)
			{
				continue;
			}
			// When the target already has slots for this id, the source slots must match them one
			// to one by position, otherwise the merge fails.
			if (targetSlots.ContainsKey(mappedId))
			{
				List<int> existingSlots = targetSlots[mappedId];
				int count = sourceSlots.Count;
				if (count != existingSlots.Count)
				{
					throw new InvalidOperationException("Wrong element count.");
				}
				for (int i = 0; i < count; i++)
				{
					slotIdMap.Add(sourceSlots[i], existingSlots[i]);
				}
				continue;
			}
			// Otherwise each source slot gets a new id from the slot counter. It keeps the mapped
			// parent, and its folder is translated through folderIdMap.
			foreach (int slot in sourceSlots)
			{
				int newSlot = nextPartId;
				nextPartId++;
				int sourceFolder = source.GetDocumentSlots()[slot].Value;
				int folderId = folderIdMap[sourceFolder];
				KeyValuePair<int, int> value = new KeyValuePair<int, int>(mappedId, folderId);
				addedSlots.Add(newSlot, value);
				slotIdMap.Add(slot, newSlot);
			}
		}
	}

	/// <summary>
	/// Only postings whose document was copied use up a link id. A PositionId repeated across the
	/// lists throws on Add.
	/// </summary>
	private void MergePostings(SearchIndex4 target, SearchIndex4 source)
	{
		foreach (KeyValuePair<int, Margins3[]> item in source.GetPostingLists())
		{
			Margins3[] postings = item.Value;
			for (int i = 0; i < postings.Length; i++)
			{
				Margins3 posting = postings[i];
				int documentId = posting.DocumentId;
				int positionId = posting.PositionId;
				int linkId;
				if (sourceIdMap[documentId] >= 0)
				{
					linkId = nextPageId;
					nextPageId++;
				}
				else
				{
					linkId = -1;
				}
				linkIdMap.Add(positionId, linkId);
			}
		}
	}
}
