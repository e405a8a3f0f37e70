/*
 * Exposes a canvas whose brush, clip path and matrix live in three BinaryValueStore entries keyed
 * by strings, and whose child nodes live in a list passed in by the caller. The reader constructor
 * builds the stores and hooks each store's offset callback to one shared handler, so a store that
 * reports an offset passes its own key and that offset to the handler. WriteRecord sends a bind
 * request to the store with the given key. Node members keep parent links: reading through the
 * indexer sets the parent to this canvas, while storing, inserting or adding clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Rendering;

/// <summary>
/// Wraps the canvas state in stored values and notifies about their changes.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ChannelCanvas : GarmenixCanvas, IRecordWriter
{
	[Serialized]
	private Dictionary<string, BinaryValueStore> values;

	[Serialized]
	private IList<GarmenixNode> nodes;

	[DefaultConstructor]
	public ChannelCanvas()
	{

	}

	public ChannelCanvas(BinaryReader reader, IList<GarmenixNode> nodes, GarmenixNodeSerializer2.OffsetWriteHandler addEntityObject)
	{
		var state = new NotifyContext();
		state.Callback = addEntityObject;
		// The three stores are built in initializer order over the same reader. Their keys must
		// match the ones the properties use, or the dictionary indexer throws
		// KeyNotFoundException.
		this.values = new Dictionary<string, BinaryValueStore>
		{
			{ StringTable.GetString(1522912110), new BinaryValueStore(reader) },
			{ StringTable.GetString(1522912089), new BinaryValueStore(reader) },
			{ StringTable.GetString(1522912066), new BinaryValueStore(reader) }
		};
		// Each store gets its own ChangeNotifier, so the callback knows which key reported. All
		// the notifiers share one NotifyContext that holds the handler.
		foreach (var pair in this.values)
		{
			var notifier = new ChangeNotifier();
			notifier.Context = state;
			notifier.Entry = pair;
			notifier.Entry.Value.SetOffsetCallback(new Notifier<long>(notifier.Notify));
		}

		this.nodes = nodes;
	}

	public override PageLink Brush
	{
		get
		{
			return (PageLink)this.values[StringTable.GetString(1522912066)].ReadValue();
		}

		set
		{
			this.values[StringTable.GetString(1522912066)].WriteValue(value);
		}
	}

	public override GarmenixPath ClipPath
	{
		get
		{
			return (GarmenixPath)this.values[StringTable.GetString(1522912089)].ReadValue();
		}

		set
		{
			this.values[StringTable.GetString(1522912089)].WriteValue(value);
		}
	}

	public override AttributeList Matrix
	{
		get
		{
			return (AttributeList)this.values[StringTable.GetString(1522912110)].ReadValue();
		}
	}

	public override int NodeCount
	{
		get
		{
			return this.nodes.Count;
		}
	}

	public override GarmenixNode this[int index]
	{
		get
		{
			GarmenixNode node = this.nodes[index];
			node.SetParent(this);
			return node;
		}

		set
		{
			GarmenixNode node = value;
			if (node == null)
			{
				throw new ArgumentNullException();
			}
			node.SetParent(null);
			this.nodes[index] = node;
		}
	}

	public override void InsertNode(int index, GarmenixNode node)
	{
		node.SetParent(null);
		this.nodes.Insert(index, node);
	}

	public override int AddNode(GarmenixNode node)
	{
		node.SetParent(null);
		this.nodes.Add(node);
		// Returns the new last index: with three nodes, adding one gives four and returns 3.
		return this.NodeCount - 1;
	}

	public override void RemoveNode(GarmenixNode node)
	{
		this.nodes.Remove(node);
	}

	public override void ClearNodes()
	{
		this.nodes.Clear();
	}

	public void WriteRecord(string propName, long newValue, Type entityType)
	{
		this.values[propName].Bind(newValue, entityType);
	}

	private sealed class ChangeNotifier
	{
		public KeyValuePair<string, BinaryValueStore> Entry;
		public NotifyContext Context;

		public ChangeNotifier()
		{
		}

		internal void Notify(long offset)
		{
			Context.Callback.Invoke(Entry.Key, offset);
		}
	}

	private sealed class NotifyContext
	{
		public GarmenixNodeSerializer2.OffsetWriteHandler Callback;

		public NotifyContext()
		{
		}
	}
}
