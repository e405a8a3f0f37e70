/*
 * Wraps another DocumentSession. The descriptive getters forward to the wrapped session, and the
 * base class is built from that session's settings and a cloned core. The listener collection
 * decides which keys Render will draw. The IntEntryTable keeps shape indexes from the two event
 * handlers.
 */
using System;

internal sealed partial class SessionWrapper : DocumentSession, ISurfaceSource, IShapeDocument, IEventSink, IPushable, IStateApplier
{
	private DocumentSession inner;

	private ListenerCollection listeners = default;
	private IntEntryTable entries = default;

	private bool isInnerSet = false;
	private object syncRoot = new object();

	internal SessionWrapper(DocumentSession session) : base(session.GetSettings(), ReportContext.CloneContext(session.Core()))
	{
		SetInner(session);
		listeners = new ListenerCollection();
		listeners.AddedHandlers.Register(this);
		listeners.RemovedHandlers.Subscribe(this);
		listeners.ClearedHandlers.Listen(this);
		entries = new IntEntryTable();
		// The table is locked from the start; the handlers unlock it only around a single change.
		// After this, the session attaches itself to the core's audio clip and paragraph style.
		entries.Lock();
		((MediaClip)Core().GetAudioClip()).Attach(this);
		((SegmentCache)Core().GetParagraphStyle()).Attach(this);
	}

	public override string GetDescription()
	{
		return inner.GetDescription();
	}

	public override string GetName()
	{
		return inner.GetName();
	}

	public override FontStyle2 GetTemplate()
	{
		return inner.GetTemplate();
	}

	public override string GetTitle()
	{
		return inner.GetTitle();
	}

	public override SpellingDictionary GetStartPoint()
	{
		return inner.GetStartPoint();
	}

	public override IEntryTable GetPalette()
	{
		return inner.GetPalette();
	}

	public ListenerCollection GetSurface()
	{
		return listeners;
	}

	internal IntEntryTable GetTracker()
	{
		return entries;
	}

	public CadDocument GetParameters()
	{
		return GetInner();
	}

	public override DrawingModel Render(EquatableKey key, TransformSettings settings)
	{
		// Keys missing from the listener collection give null instead of a rendered model.
		if (GetSurface().Contains(key))
		{
			return base.Render(key, settings);
		}

		return null;
	}

	internal void SetInner(DocumentSession session)
	{
		inner = session;
		isInnerSet = true;
	}

	void IStateApplier.ApplyState(object sender, PayloadEventArgs2 args)
	{
		// The finally block relocks the table even if the removal throws, so the table stays
		// locked between events.
		try
		{
			entries.Unlock();
			entries.RemoveEntry(GetShapeIndex(args.Payload));
		}
		finally
		{
			entries.Lock();
		}
	}

	void IEventSink.Publish(object sender, PayloadEventArgs2 args)
	{
		// Adds the payload's shape index with the same unlock-and-relock pattern as ApplyState.
		try
		{
			entries.Unlock();
			entries.AddEntry(GetShapeIndex(args.Payload));
		}
		finally
		{
			entries.Lock();
		}
	}
}
