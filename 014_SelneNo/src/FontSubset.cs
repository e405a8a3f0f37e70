using System.Collections.Generic;

/// <summary>
/// <para>Represents a subset of font records. Maps requested identifiers to renumbered records.</para>
/// </summary>
internal sealed class FontSubset
{
	/// <summary>
	/// Represents the source font.
	/// </summary>
	private FontFile5 font;

	/// <summary>
	/// Represents the document that holds the records.
	/// </summary>
	private DocumentBase document;

	/// <summary>
	/// Represents the map from requested identifiers to new indexes.
	/// </summary>
	private System.Collections.Generic.SortedList<uint, uint> idToIndexList;

	/// <summary>
	/// Represents the renumbered record list.
	/// </summary>
	private System.Collections.Generic.SortedList<uint, CachedPage> objectList;

	/// <summary>
	/// Represents flag denoting whether the data is compact.
	/// </summary>
	private bool isCompact;

	/// <summary>
	/// Represents the first code.
	/// </summary>
	private ushort firstCode;

	/// <summary>
	/// Represents the last code.
	/// </summary>
	private ushort lastCode;

	/// <summary>
	/// Represents the name record.
	/// </summary>
	private NameRecord2 nameRecord;

	/// <summary>
	/// Represents the delegate for "CountNodes".
	/// </summary>
	private CountProvider countProvider;

	/// <summary>
	/// Represents the delegate for "GetKeys".
	/// </summary>
	private KeyListProvider keyListProvider;

	/// <summary>
	/// Represents the delegate for "MapIndex".
	/// </summary>
	private IndexLookup indexLookup;

	/// <summary>
	/// Represents the delegate for "GetNode".
	/// </summary>
	private NodeLookup nodeLookup;

	/// <summary>
	/// Initializes a new instance of the <see cref="FontSubset" /> class.
	/// </summary>
	/// <param name="font">The source font.</param>
	/// <param name="requestedIds">The requested identifiers.</param>
	internal FontSubset(FontFile5 font, System.Collections.Generic.ICollection<uint> requestedIds)
	{
		this.font = font;
		if (this.font.GetChildCount() == 0)
		{
			this.document = this.font;
		}
		else
		{
			this.document = this.font.GetParentDocument();
		}

		RecordTable records = this.font.GetHeader().GetRecordTable();
		this.nameRecord = FontMetricsHelper.ReadNameRecord(records, out this.isCompact, out this.firstCode, out this.lastCode);

		if (requestedIds == null || requestedIds.Count == 0)
		{
			//build delegates
			this.keyListProvider = this.nameRecord.GetIds;
			this.nodeLookup = this.document.GetEntryStream;
			this.indexLookup = this.nameRecord.ComputeOffset;
			this.countProvider = this.GetRevisionCount;
			return;
		}

		//build delegates
		this.keyListProvider = this.GetMappedKeys;
		this.nodeLookup = this.FindNode;
		this.indexLookup = this.LookupIndex;
		this.countProvider = this.GetMappedCount;

		this.idToIndexList = new System.Collections.Generic.SortedList<uint, uint>();
		this.objectList = new System.Collections.Generic.SortedList<uint, CachedPage>();

		//build associations between "current" and source indexes 
		System.Collections.Generic.List<uint> sourceIds = this.nameRecord.GetIds();
		System.Collections.Generic.List<uint> foundObjectsIds = this.TakePresentedObjects(sourceIds, requestedIds);
		this.RelateObjectsIds(foundObjectsIds);
	}

	/// <summary>
	/// Gets the number of nodes.
	/// </summary>
	/// <returns>A number of nodes</returns>
	public int CountNodes()
	{
		return this.countProvider();
	}

	/// <summary>
	/// Determines whether the data is compact.
	/// </summary>
	/// <returns>True if the data is compact, otherwise - false</returns>
	public bool IsCompact()
	{
		return this.isCompact;
	}

	/// <summary>
	/// Gets the first code.
	/// </summary>
	/// <returns>The first code</returns>
	public ushort GetFirstCode()
	{
		return this.firstCode;
	}

	/// <summary>
	/// Gets the last code.
	/// </summary>
	/// <returns>The last code</returns>
	public ushort GetLastCode()
	{
		return this.lastCode;
	}

	/// <summary>
	/// Gets the list of keys.
	/// </summary>
	/// <returns>A list of keys</returns>
	public System.Collections.Generic.List<uint> GetKeys()
	{
		return this.keyListProvider();
	}

	/// <summary>
	/// Gets the node by its key.
	/// </summary>
	/// <param name="key">The key.</param>
	/// <returns>The node</returns>
	public CachedPage GetNode(GlyphBase key)
	{
		return this.nodeLookup(key);
	}

	/// <summary>
	/// Maps the identifier to its index.
	/// </summary>
	/// <param name="index">The identifier.</param>
	/// <returns>The mapped index</returns>
	public uint MapIndex(uint index)
	{
		return this.indexLookup(index);
	}

	/// <summary>
	/// Fills the record map.
	/// </summary>
	/// <param name="objectsIds">The filtered identifiers.</param>
	private void RelateObjectsIds(System.Collections.Generic.List<uint> objectsIds)
	{
		System.Collections.Generic.SortedList<uint, uint> idToIndexListTemp = new System.Collections.Generic.SortedList<uint, uint>();
		System.Collections.Generic.SortedList<uint, CachedPage> objectListTemp = new System.Collections.Generic.SortedList<uint, CachedPage>();

		uint objectId;
		foreach (uint objId in objectsIds)
		{
			objectId = this.nameRecord.ComputeOffset(objId);
			this.GetReferenced(objectId, objectListTemp);
		}

		//add stub
		this.objectList[0u] = this.font.GetEntryStream(0u);
		idToIndexListTemp[0u] = 0;
		uint objectIndex = 1;
		//do mapping for 'referenced' and 'native'
		foreach (uint objectReferencedKey in objectListTemp.Keys)
		{
			if (objectReferencedKey != 0)
			{
				this.objectList[objectIndex] = objectListTemp[objectReferencedKey];
				if (!ReferenceEquals(this.objectList[objectIndex].GetLink(), CachedPage.PageLink.Empty))
				{
					this.objectList[objectIndex].GetLink().SetTarget(new PackedColor(objectIndex));
				}
				idToIndexListTemp[objectReferencedKey] = objectIndex;
				objectIndex++;
			}
		}

		//process "child" points in each object 
		foreach (CachedPage objectItem in this.objectList.Values)
		{
			if (objectItem is MeshAggregate)
			{
				MeshAggregate aggregate = (MeshAggregate)objectItem;
				this.CorrectChildPoints(aggregate, idToIndexListTemp);
			}
		}

		//process "objects map"
		foreach (uint objectId2 in objectsIds)
		{
			uint sourceId = this.nameRecord.ComputeOffset(objectId2);
			this.idToIndexList[objectId2] = idToIndexListTemp[sourceId];
		}
	}

	/// <summary>
	/// Gets the requested identifiers that are present.
	/// </summary>
	/// <param name="objectsList">The total list of identifiers.</param>
	/// <param name="foundObjectsDesired">The requested identifiers.</param>
	/// <returns>The filtered list of identifiers</returns>
	private System.Collections.Generic.List<uint> TakePresentedObjects(System.Collections.Generic.List<uint> objectsList,
		System.Collections.Generic.ICollection<uint> foundObjectsDesired)
	{
		System.Collections.Generic.List<uint> result = new System.Collections.Generic.List<uint>();

		// If more than 500 identifiers are requested, keys are placed into a sorted map for quick search.
		if (foundObjectsDesired.Count > 500)
		{
			System.Collections.Generic.SortedList<uint, uint> objectsMap = new System.Collections.Generic.SortedList<uint, uint>();
			foreach (uint key in objectsList)
			{
				objectsMap[key] = key;
			}
                
			foreach (uint required in foundObjectsDesired)
			{
				if (objectsMap.ContainsKey(required))
				{
					result.Add(required);
				}
			}

			return result;
		}

		foreach (uint required in foundObjectsDesired)
		{
			if (objectsList.Contains(required))
			{
				result.Add(required);
			}
		}

		return result;
	}

	/// <summary>
	/// Recursive function that follows the reference chain.
	/// </summary>
	/// <param name="objectId">The object identifier.</param>
	/// <param name="currentReferenced">The current referenced.</param>
	private void GetReferenced(uint objectId, System.Collections.Generic.SortedList<uint, CachedPage> currentReferenced)
	{
		if (!currentReferenced.ContainsKey(objectId))
		{
			CachedPage currentObject;
			GlyphBase key = new PackedColor(objectId);
			currentObject = this.document.GetEntryStream(key);
			currentReferenced[objectId] = currentObject;

			if (currentObject is MeshAggregate)
			{
				MeshAggregate parentObject = (MeshAggregate)currentObject;
				uint childId;

				foreach (Descriptor child in parentObject.GetItems())
				{
					childId = ((PackedColor)child.GetOwner().GetLink().GetTarget()).GetValue();
					this.GetReferenced(childId, currentReferenced);
				}
			}
		}
	}

	/// <summary>
	/// Renumbers the child references.
	/// </summary>
	/// <param name="assembledObject">The assembled object.</param>
	/// <param name="objectListTemp">The map of old to new indexes.</param>
	private void CorrectChildPoints(MeshAggregate assembledObject, System.Collections.Generic.SortedList<uint, uint> objectListTemp)
	{
		CachedPage childPage;
		uint objRef;
		uint newRef;

		foreach (Descriptor child in assembledObject.GetItems())
		{
			childPage = child.GetOwner();
			objRef = ((PackedColor)childPage.GetLink().GetTarget()).GetValue();
			newRef = objectListTemp[objRef];
			childPage.GetLink().SetTarget(new PackedColor(newRef));
			if (!(childPage is MeshAggregate))
			{
				continue;
			}

			this.CorrectChildPoints((MeshAggregate)childPage, objectListTemp);
		}
	}

	/// <summary>
	/// Looks up the mapped index.
	/// </summary>
	/// <param name="index">The identifier.</param>
	/// <returns>The mapped index, or zero</returns>
	private uint LookupIndex(uint index)
	{
		if (!this.idToIndexList.ContainsKey(index))
		{
			return 0u;
		}

		return this.idToIndexList[index];
	}

	/// <summary>
	/// Finds the renumbered node.
	/// </summary>
	/// <param name="key">The key.</param>
	/// <returns>The node, or null</returns>
	private CachedPage FindNode(GlyphBase key)
	{
		uint index = ((PackedColor)key).GetValue();
		if (this.objectList.ContainsKey(index))
		{
			return this.objectList[index];
		}

		return null;
	}

	/// <summary>
	/// Gets the list of mapped identifiers.
	/// </summary>
	/// <returns>The list of identifiers</returns>
	private System.Collections.Generic.List<uint> GetMappedKeys()
	{
		System.Collections.Generic.List<uint> result = new System.Collections.Generic.List<uint>();
		foreach (uint key in this.idToIndexList.Keys)
		{
			result.Add(key);
		}
		return result;
	}

	/// <summary>
	/// Gets the count of the source font.
	/// </summary>
	/// <returns>The count</returns>
	private int GetRevisionCount()
	{
		return this.font.GetRevision();
	}

	/// <summary>
	/// Gets the renumbered object count.
	/// </summary>
	/// <returns>An object count</returns>
	private int GetMappedCount()
	{
		return (this.objectList == null) ? 0 : this.objectList.Count;
	}

	private delegate System.Collections.Generic.List<uint> KeyListProvider();

	private delegate int CountProvider();

	private delegate CachedPage NodeLookup(GlyphBase key);

	private delegate uint IndexLookup(uint index);
}
