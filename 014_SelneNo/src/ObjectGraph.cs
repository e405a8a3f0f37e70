/*
 * Gathers the objects this entry reaches through reference ids, looking them up in a dictionary
 * keyed by id and sorting them into typed lists by exact runtime type. ResolveReferences works in
 * stages, and each stage reads the list the previous one filled. It takes segments from its own
 * ids, nested ones included, then component holders referenced by those segments. From the holders
 * it takes handlers, scene segments, vector shapes and polygon shapes, and from the handlers it
 * takes position offsets. Ids missing from the dictionary are skipped, and Contains checks keep
 * duplicates out of every list. The getters return the live lists, so changes made by callers show
 * up in the graph.
 */
using System.Collections.Generic;

[Tag]
internal sealed class ObjectGraph : ColorEntry
{
	private List<DefaultSegment> defaultSegments = new List<DefaultSegment>();

	private List<ComponentHolder3> componentHolders = new List<ComponentHolder3>();

	private List<SceneSegment> sceneSegments = new List<SceneSegment>();

	private List<FormatNameHandler> formatNameHandlers = new List<FormatNameHandler>();

	private List<PositionOffset> positionOffsets = new List<PositionOffset>();

	private List<VectorShape> vectorShapes = new List<VectorShape>();

	private List<PolygonShape2> polygonShapes = new List<PolygonShape2>();

	/// <summary>
	/// Set by CollectSegments. It also becomes true when a segment is reached through two different
	/// parents, not only through a loop back to an ancestor.
	/// </summary>
	private bool hasCycle;

	public List<SceneSegment> GetExpItems()
	{
		return sceneSegments;
	}

	public List<VectorShape> GetDnvItems()
	{
		return vectorShapes;
	}

	public List<PolygonShape2> GetHbItems()
	{
		return polygonShapes;
	}

	public List<PositionOffset> GetKwpItems()
	{
		return positionOffsets;
	}

	public List<ComponentHolder3> GetJmyItems()
	{
		return componentHolders;
	}

	public override string GetTypeName()
	{
		return StringDecoder.DecodeString(312958297);
	}

	public void ResolveReferences(Dictionary<int, ColorEntry> dictObjects)
	{
		foreach (int item in base.GetReferenceIds())
		{
			if (!dictObjects.ContainsKey(item))
			{
				continue;
			}
			ColorEntry entry = dictObjects[item];
			// This is an exact type comparison, so an object whose runtime type is a subclass
			// would not be collected here.
			if (entry.GetType() == typeof(DefaultSegment))
			{
				DefaultSegment segment = (DefaultSegment)entry;
				// A top-level segment already gathered by an earlier recursive walk is skipped
				// here, and hasCycle is not set.
				if (!defaultSegments.Contains(segment))
				{
					defaultSegments.Add(segment);
					CollectSegments(dictObjects, segment);
				}
			}
		}
		// The lists keep their entries between calls, so a second call to ResolveReferences adds
		// only objects that are not already present.
		for (int num = 0; num < defaultSegments.Count; num++)
		{
			foreach (int item2 in defaultSegments[num].GetReferenceIds())
			{
				if (dictObjects.ContainsKey(item2))
				{
					AddIfOfType(dictObjects[item2], componentHolders);
				}
			}
		}
		for (int num2 = 0; num2 < componentHolders.Count; num2++)
		{
			foreach (int item3 in componentHolders[num2].GetReferenceIds())
			{
				if (dictObjects.ContainsKey(item3))
				{
					ColorEntry entry2 = dictObjects[item3];
					AddIfOfType(entry2, formatNameHandlers);
					AddIfOfType(entry2, sceneSegments);
					AddIfOfType(entry2, vectorShapes);
					AddIfOfType(entry2, polygonShapes);
				}
			}
		}
		for (int num3 = 0; num3 < formatNameHandlers.Count; num3++)
		{
			foreach (int item4 in formatNameHandlers[num3].GetReferenceIds())
			{
				if (dictObjects.ContainsKey(item4))
				{
					AddIfOfType(dictObjects[item4], positionOffsets);
				}
			}
		}
	}

	private void AddIfOfType<T>(ColorEntry obj, List<T> lst) where T : class
	{
		if (obj.GetType() != typeof(T))
		{
			return;
		}
		// Contains scans the list, so collecting n objects costs about n squared comparisons.
		if (!lst.Contains(obj as T))
		{
			lst.Add(obj as T);
		}
	}

	/// <summary>
	/// A child already in defaultSegments sets hasCycle. Once it is set, every later call here
	/// returns at once.
	/// </summary>
	private void CollectSegments(Dictionary<int, ColorEntry> dictObjects, DefaultSegment segment)
	{
		if (!hasCycle)
		{
			foreach (int item in segment.GetReferenceIds())
			{
				if (!dictObjects.ContainsKey(item) || dictObjects[item].GetType() != typeof(DefaultSegment))
				{
					continue;
				}
				DefaultSegment child = (DefaultSegment)dictObjects[item];
				if (defaultSegments.Contains(child))
				{
					hasCycle = true;
					break;
				}
				defaultSegments.Add(child);
				CollectSegments(dictObjects, child);
			}
		}
	}

	public void MergeFrom(ObjectGraph folder)
	{
		if (folder != null)
		{
			// Only vector shapes are merged, and they are appended without a Contains check.
			vectorShapes.AddRange(folder.vectorShapes);
		}
	}

	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
		{
			return false;
		}
		if (!(obj is ObjectGraph other))
		{
			return false;
		}
		// The flag is compared only after all seven lists match in the order written here.
		if (ColorEntry.ListsEqual<DefaultSegment>(defaultSegments, other.defaultSegments) && ColorEntry.ListsEqual<ComponentHolder3>(componentHolders, other.componentHolders) && ColorEntry.ListsEqual<SceneSegment>(sceneSegments, other.sceneSegments) && ColorEntry.ListsEqual<FormatNameHandler>(formatNameHandlers, other.formatNameHandlers) && ColorEntry.ListsEqual<PositionOffset>(positionOffsets, other.positionOffsets) && ColorEntry.ListsEqual<VectorShape>(vectorShapes, other.vectorShapes) && ColorEntry.ListsEqual<PolygonShape2>(polygonShapes, other.polygonShapes))
		{
			return hasCycle == other.hasCycle;
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Uses only the base hash, so graphs that differ only in their lists share the same hash.
		return base.GetHashCode();
	}
}
