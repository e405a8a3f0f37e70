/*
 * Wraps a DocumentAdapter and forwards its description, name, template, title, start point and
 * palette, while owning a ListenerCollection and a NameSet. Payload events through
 * IEventSink.Publish and IStateApplier.ApplyState add or remove the name resolved from the
 * payload. The set is unfrozen only for that one change. Render passes to the base only for keys
 * the listener collection contains.
 */
using System;
using ZenviNor.FileFormats.Dwf.ToolkitApi;
using ZenviNor.FileFormats.Dwf.ToolkitApi.Object;
using ZenviNor.FileFormats.Dwf.Whip.ToolkitApi.Object;
using ZenviNor.FileFormats.Dwf.Whip.Toolkit;
using ZenviNor.FileFormats.Dwf.Whip.Toolkit.Object;

namespace ZenviNor.FileFormats.Dwf.Whip.Reader.Objects
{
	internal sealed partial class ThreadSafeProxy : DocumentAdapter, ISurfaceSource, IShapeDocument, IEventSink, IPushable, IStateApplier
	{
		private DocumentAdapter inner;

		private ListenerCollection listeners;

		private NameSet names;

		private object syncRoot = new object();

		private bool attached;

		/// <summary>
		/// The document is attached before the collection and set are built. This proxy is then
		/// handed to the collection's added, removed and cleared handlers, and the name set is left
		/// frozen.
		/// </summary>
		internal ThreadSafeProxy(DocumentAdapter document)
			: base(document.GetSettings())
		{
			Attach(document);
			listeners = new ListenerCollection();
			listeners.AddedHandlers.cemr(this);
			listeners.RemovedHandlers.fhvv(this);
			listeners.ClearedHandlers.ebhu(this);
			names = new NameSet();
			names.Freeze();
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

		internal NameSet Queue()
		{
			return names;
		}

		public CadDocument GetParameters()
		{
			return GetInnerDocument();
		}

		/// <summary>
		/// A key absent from the listener collection yields null rather than a model.
		/// </summary>
		public override DrawingModel Render(EquatableKey key, TransformSettings settings)
		{
			if (GetSurface().Contains(key))
			{
				return base.Render(key, settings);
			}
			return null;
		}

		internal void Attach(DocumentAdapter document)
		{
			inner = document;
			attached = true;
		}

		void IStateApplier.ApplyState(object sender, PayloadEventArgs2 e)
		{
			try
			{
				// The finally block refreezes the set even when resolving or removing throws.
				names.Unfreeze();
				names.Remove(ResolveName(e.Payload));
			}
			finally
			{
				names.Freeze();
			}
		}

		void IEventSink.Publish(object sender, PayloadEventArgs2 e)
		{
			try
			{
				names.Unfreeze();
				names.Add(ResolveName(e.Payload));
			}
			finally
			{
				names.Freeze();
			}
		}

		/// <summary>
		/// An IntegerKey is cut to 16 bits and looked up in the palette. It resolves only when that
		/// entry is a StringToken, and yields null otherwise. A StringToken gives its own value,
		/// and any other key gives the value of StringToken.bmme.
		/// </summary>
		internal string ResolveName(EquatableKey key)
		{
			if (key is IntegerKey index)
			{
				if (GetPalette().GetEntryCopy((ushort)index.GetValue()) is StringToken entry)
				{
					return entry.GetValue();
				}
				return null;
			}
			if (key is StringToken token)
			{
				return token.GetValue();
			}
			return StringToken.bmme.GetValue();
		}
	}
}
