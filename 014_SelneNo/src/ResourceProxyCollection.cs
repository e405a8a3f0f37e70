/*
 * Provides a composite shape whose pen, brush, hyperlink, clip and attributes are held in deferred
 * values. These values are read from one shared reader and keyed by fixed strings, while the
 * children live in a list supplied by the caller. Each deferred value reports position changes
 * back through the supplied handler, together with its key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ResourceProxyCollection : CompositeShape, IElementContainer
{
	[JsonProperty]
	private Dictionary<string, DeferredValue> proxies;

	[JsonProperty]
	private IList<SceneNode> nodes;

	public ResourceProxyCollection(BinaryReader reader, IList<SceneNode> blocks, DrawingSerializer.SetPositionHandler updatePosition)
	{
		proxies = new Dictionary<string, DeferredValue>
		{
			{ "lmsk", new DeferredValue(reader) },
			{ "lnsk", new DeferredValue(reader) },
			{ "layr", new DeferredValue(reader) },
			{ "parr", new DeferredValue(reader) },
			{ "shapReaderd", new DeferredValue(reader) }
		};
		foreach (KeyValuePair<string, DeferredValue> item in proxies)
		{
			// The foreach variable is fresh on each iteration, so each handler forwards its own
			// key.
			item.Value.SetChangedHandler(new Notifier<long>(position => updatePosition(item.Key, position)));
		}
		// The list is stored by reference, so child edits change the caller's list.
		nodes = blocks;
	}

	public override StrokeStyle GetPen()
	{
		return (StrokeStyle)proxies["layr"].Value;
	}

	public override void SetPen(StrokeStyle value)
	{
		proxies["layr"].Value = value;
	}

	public override BrushDescriptor GetBrush()
	{
		return (BrushDescriptor)proxies["parr"].Value;
	}

	public override void SetBrush(BrushDescriptor value)
	{
		proxies["parr"].Value = value;
	}

	public override Hyperlink2 GetHyperlink()
	{
		return (Hyperlink2)proxies["shapReaderd"].Value;
	}

	public override void SetHyperlink(Hyperlink2 value)
	{
		proxies["shapReaderd"].Value = value;
	}

	public override CompositeShape Clip
	{
		get
		{
			return (CompositeShape)proxies["lnsk"].Value;
		}
	}

	public override void SetClip(CompositeShape value)
	{
		proxies["lnsk"].Value = value;
	}

	public override HeaderCollection GetAttributes()
	{
		return (HeaderCollection)proxies["lmsk"].Value;
	}

	public override int ChildCount()
	{
		return nodes.Count;
	}

	public override SceneNode this[int index]
	{
		get
		{
			// Reading a child sets its parent to this collection, while writing, inserting or
			// adding a child clears its parent instead.
			SceneNode node = nodes[index];
			node.SetParent(this);
			return node;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException();
			}
			value.SetParent(null);
			nodes[index] = value;
		}
	}

	public override void InsertChild(int index, SceneNode item)
	{
		item.SetParent(null);
		nodes.Insert(index, item);
	}

	public override int AddChild(SceneNode item)
	{
		item.SetParent(null);
		nodes.Add(item);
		return ChildCount() - 1;
	}

	public override void RemoveChild(SceneNode item)
	{
		// Removal leaves the removed node's parent unchanged.
		nodes.Remove(item);
	}

	public override void ClearChildren()
	{
		nodes.Clear();
	}

	public void SetProxyValue(string key, long value, Type type)
	{
		// An unknown key throws a KeyNotFoundException from the dictionary indexer.
		proxies[key].SetLocation(value, type);
	}
}
