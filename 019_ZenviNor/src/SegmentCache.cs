/*
 * Presents a compacted view of a source index map in which only entries marked by the session
 * tracker take up space; each entry's offset is the summed length of the marked entries before it.
 * Attach must run before the buffer is read, because rebuilding reads the session. The registered
 * callbacks only set a dirty flag, and GetBuffer rebuilds on demand.
 */
using ZenviNor.FileFormats.Cad.Dwg.ObjectsOrganization;

internal sealed class SegmentCache : ArrayDataRecord, IEventSink, IPushable, IStateApplier
{
	private object syncRoot = new object();

	private SessionWrapper session;

	private bool dirty = true;

	private ArrayDataRecord.UIntBuffer offsets;

	private ArrayDataRecord source;

	internal SegmentCache(ArrayDataRecord sourceIndexMap)
		: base(sourceIndexMap.GetReader(), 0u, 0u, 0u)
	{
		offsets = new ArrayDataRecord.UIntBuffer(sourceIndexMap.GetBuffer().GetCount());
		for (int i = 0; i < sourceIndexMap.GetBuffer().GetCount(); i++)
		{
			offsets.Add(0);
		}
		source = sourceIndexMap;
	}

	internal void Attach(SessionWrapper wrapper)
	{
		session = wrapper;
		wrapper.GetSurface().SinkRegistry.Register(this);
		wrapper.GetSurface().PushRegistry.Register(this);
		wrapper.GetSurface().StateRegistry.Register(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ArrayDataRecord.UIntBuffer GetBuffer()
	{
		RebuildOffsets();
		return offsets;
	}

	private void RebuildOffsets()
	{
		if (!dirty)
		{
			return;
		}
		// Checks the flag again inside the lock, so two callers that both saw it dirty rebuild
		// only once.
		lock (syncRoot)
		{
			if (!dirty)
			{
				return;
			}
			uint num = 0u;
			// If entries 0 and 2 are marked and the source starts 0,3,5,9, the first three offsets
			// become 0,3,3 and the running total reaches 7.
			for (int i = 0; i < offsets.GetCount(); i++)
			{
				offsets.SetValue(i, num);
				if (session.GetTracker().IsMarked(i))
				{
					offsets.SetValue(i, num);
					uint num2 = source.GetBuffer().GetValue(i);
					uint num3 = source.GetBuffer().GetValue(i + 1) - num2;
					num += num3;
				}
			}
			dirty = false;
		}
	}

	private void MarkDirty()
	{
		lock (syncRoot)
		{
			dirty = true;
		}
	}

	void IStateApplier.ApplyState(object sender, PayloadEventArgs2 args)
	{
		MarkDirty();
	}

	void IPushable.Push(object item)
	{
		MarkDirty();
	}

	void IEventSink.Publish(object sender, PayloadEventArgs2 args)
	{
		MarkDirty();
	}
}
