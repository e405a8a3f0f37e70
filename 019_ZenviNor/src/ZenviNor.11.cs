/*
 * Gathers separate helpers used around plot and drawing export. Integer codes become compression
 * modes, and a three-key lookup asks each registered entity template in turn to build a new
 * entity. A visitor packs distance comparisons into bits that switch an export context's prefix
 * character. A base handler feeds a cursor over a segmented buffer to its subclass and logs each
 * distinct warning once per handler type. A bounded cache loads chunks on demand and evicts the
 * earliest loaded first, and an adaptive Huffman tree keeps its node order by swapping nodes as
 * symbol counts grow.
 */
using System;

internal sealed class CompressionMapper
{
	/// <summary>
	/// Codes 0 to 3 map to the four modes in order, so 3 gives PCL6_DELTA_ROW; any other value,
	/// negatives included, throws ArgumentException with the value appended to the message.
	/// </summary>
	public static CompressionMode2 ParseCompression(int a)
	{
		switch (a)
		{
		case 0:
			return CompressionMode2.PCL6_UNENCODED;
		case 1:
			return CompressionMode2.PCL6_RUN_LENGTH;
		case 2:
			return CompressionMode2.JPEG;
		case 3:
			return CompressionMode2.PCL6_DELTA_ROW;
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-922788930) + a.ToString());
		}
	}
}

/// <summary>
/// A reader for kind Ec that yields no object: ParseObject always sets its output to null and
/// leaves the properties untouched.
/// </summary>
internal sealed class PltItemReader : KindBase
{
	[global::System.Runtime.CompilerServices.SpecialName]
	internal override OperationCode GetKind()
	{
		return OperationCode.Ec;
	}

	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties a, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject b)
	{
		b = null;
	}
}

/// <summary>
/// Base for entity kinds listed in the templates array; each subclass names itself by three keys
/// and builds a new instance that carries a scale and a visibility flag.
/// </summary>
internal abstract class EntityTemplate : PlotDocument
{
	internal abstract CommandKind2 GetPrimaryKey();

	internal abstract LineCap2 GetSecondaryKey();

	internal abstract FamilyKind GetTertiaryKey();

	/// <summary>
	/// Called only from TryCreate, once all three keys match, with the scale and visibility that
	/// were passed to Create.
	/// </summary>
	protected abstract EntityTemplate CreateInstance(double p0, bool p1);

	/// <summary>
	/// In the shown class only this constructor calls the private setters, so scale and visibility
	/// keep the values given here.
	/// </summary>
	protected EntityTemplate(double a, bool b)
	{
		this.SetScale(a);
		this.SetVisible(b);
	}

	internal double GetScale()
	{
		return this.scale;
	}

	private void SetScale(double a)
	{
		this.scale = a;
	}

	internal bool IsVisible()
	{
		return this.visible;
	}

	private void SetVisible(bool a)
	{
		this.visible = a;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	internal override PlotParserBase CreateParser()
	{
		return new RecordReaderState();
	}

	/// <summary>
	/// Scans the templates in array order and returns the first match's new instance. If two
	/// templates share a key triple, the earlier one wins. When none matches, result stays null and
	/// null is returned, so callers must handle null.
	/// </summary>
	internal static EntityTemplate Create(CommandKind2 a, LineCap2 b, FamilyKind c, double g, bool i)
	{
		EntityTemplate result = null;
		foreach (EntityTemplate template in EntityTemplate.templates)
		{
			if (template.TryCreate(a, b, c, g, i, out result))
			{
				return result;
			}
		}
		return result;
	}

	private bool TryCreate(CommandKind2 a, LineCap2 b, FamilyKind c, double g, bool i, out EntityTemplate j)
	{
		j = null;
		// All three keys must be equal; on any mismatch j stays null and the scan moves on.
		if (a != this.GetPrimaryKey() || b != this.GetSecondaryKey() || c != this.GetTertiaryKey())
		{
			return false;
		}
		j = this.CreateInstance(g, i);
		return true;
	}

	/// <summary>
	/// Prototype instances used for key matching and for building new entities; they are built
	/// once, when the class is first initialized.
	/// </summary>
	private static readonly EntityTemplate[] templates = new EntityTemplate[]
	{
		new PltPenStyle(),
		new FillPenStyle(),
		new PltPlotObject3(),
		new PltLineStyleItem(),
		new PltPenCommand2(),
		new PltPlotDescriptor(),
		new PltPlotObject2(),
		new PltPenOptionCommand(),
		new PltImageDataCommand(),
		new PlotRasterDataCommand(),
		new PltPlotCommand3(),
		new LineWidthStyle(),
		new PltPlotObjectReader2(),
		new PltPlotProcessor(),
		new PltPlotCommand2(),
		new PltFillCommand(),
		new PltSetupCommand(),
		new PltScaleItem(),
		new PltOffsetCommand(),
		new PenStyle3(),
		new PltCommandTemplate21(),
		new LineStyleCommand(),
		new LabelPlotItem(),
		new PlotImageCommand(),
		new PltCommandTemplate25(),
		new PltLabelStyle(),
		new PltFillStyleItem(),
		new PlotPenItem(),
		new PltPlotItemReader2(),
		new PltBrushStyle(),
		new PenWidthSetting(),
		new PltPlotCommand(),
		new PltStyleOption(),
		new PlotPropertyItem(),
		new PlotLineStyleCommand(),
		new PltPenWidthItem(),
		new PltObjectFactory(),
		new PltPlotStyle()
	};

	private double scale;

	private bool visible;
}

internal static partial class CollectionExtensions
{
	/// <summary>
	/// Returns a lazy sequence that captures the source and the tag; the source is not read when
	/// this method returns. State -2 marks an enumerable that has not yet been handed out as an
	/// enumerator.
	/// </summary>
	internal static global::System.Collections.Generic.IEnumerable<U> SelectWithTag<T, U>(this global::System.Collections.Generic.IEnumerable<T> a, object b) where T : Node4
	{
		return new CollectionExtensions.ProjectIterator<T, U>(-2)
		{
			sourceParameter = a,
			tagParameter = b
		};
	}

	/// <summary>
	/// Same pattern as SelectWithTag, capturing only the source; nothing is read until enumeration.
	/// </summary>
	internal static global::System.Collections.Generic.IEnumerable<U> ToBuffered<T, U>(this global::System.Collections.Generic.IEnumerable<T> a) where T : Node4
	{
		return new CollectionExtensions.SourceIterator<T, U>(-2)
		{
			sourceParameter = a
		};
	}

	private sealed partial class SourceIterator<T0, T1> : global::System.Collections.Generic.IEnumerable<T1>, global::System.Collections.IEnumerable, global::System.Collections.Generic.IEnumerator<T1>, global::System.IDisposable, global::System.Collections.IEnumerator where T0 : Node4
	{
		/// <summary>
		/// Records the creating thread so that GetEnumerator can reuse this object only from that
		/// thread.
		/// </summary>
		[global::System.Diagnostics.DebuggerHidden]
		public SourceIterator(int state)
		{
			this.state = state;
			this.initialThreadId = global::System.Environment.CurrentManagedThreadId;
		}

		/// <summary>
		/// Sets state -1 (finished) before disposing the source enumerator, which is null if
		/// enumeration never began.
		/// </summary>
		private void DisposeEnumerator()
		{
			this.state = -1;
			if (this.enumerator != null)
			{
				this.enumerator.Dispose();
			}
		}

		[global::System.Diagnostics.DebuggerHidden]
		global::System.Collections.Generic.IEnumerator<T1> global::System.Collections.Generic.IEnumerable<T1>.GetEnumerator()
		{
			CollectionExtensions.SourceIterator<T0, T1> iterator;
			// The first GetEnumerator call on the creating thread reuses this object (state -2
			// becomes 0); later calls, or calls from another thread, get a new iterator, so
			// separate enumerations never share a position.
			if (this.state == -2 && this.initialThreadId == global::System.Environment.CurrentManagedThreadId)
			{
				this.state = 0;
				iterator = this;
			}
			else
			{
				iterator = new CollectionExtensions.SourceIterator<T0, T1>(0);
			}
			// The source is copied onto whichever object is returned, so each enumeration starts
			// from the captured sequence.
			iterator.source = this.sourceParameter;
			return iterator;
		}

		[global::System.Diagnostics.DebuggerHidden]
		global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
		{
			return ((global::System.Collections.Generic.IEnumerable<T1>)this).GetEnumerator();
		}

		T1 global::System.Collections.Generic.IEnumerator<T1>.Current
		{
			[global::System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[global::System.Diagnostics.DebuggerHidden]
		void global::System.Collections.IEnumerator.Reset()
		{
			// Reset is not supported; call GetEnumerator again to restart.
			throw new global::System.NotSupportedException();
		}

		object global::System.Collections.IEnumerator.Current
		{
			[global::System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		private int state;

		private T1 current;

		private int initialThreadId;

		private global::System.Collections.Generic.IEnumerable<T0> source;

		/// <summary>
		/// Value given at creation, copied into source for each enumerator.
		/// </summary>
		public global::System.Collections.Generic.IEnumerable<T0> sourceParameter;

		private global::System.Collections.Generic.IEnumerator<T0> enumerator;
	}

	private sealed partial class ProjectIterator<T0, T1> : global::System.Collections.Generic.IEnumerable<T1>, global::System.Collections.IEnumerable, global::System.Collections.Generic.IEnumerator<T1>, global::System.IDisposable, global::System.Collections.IEnumerator where T0 : Node4
	{
		[global::System.Diagnostics.DebuggerHidden]
		public ProjectIterator(int state)
		{
			this.state = state;
			this.initialThreadId = global::System.Environment.CurrentManagedThreadId;
		}

		private void DisposeEnumerator()
		{
			this.state = -1;
			if (this.enumerator != null)
			{
				this.enumerator.Dispose();
			}
		}

		/// <summary>
		/// Sets state -3, which leaves the outer enumerator running, and disposes only the inner
		/// enumerator over Node4 items.
		/// </summary>
		private void DisposeInnerEnumerator()
		{
			this.state = -3;
			if (this.innerEnumerator != null)
			{
				this.innerEnumerator.Dispose();
			}
		}

		/// <summary>
		/// Ends the whole iteration (state -1) and disposes the outer source enumerator if one was
		/// started.
		/// </summary>
		private void DisposeOuterEnumerator()
		{
			this.state = -1;
			if (this.enumerator != null)
			{
				this.enumerator.Dispose();
			}
		}

		[global::System.Diagnostics.DebuggerHidden]
		global::System.Collections.Generic.IEnumerator<T1> global::System.Collections.Generic.IEnumerable<T1>.GetEnumerator()
		{
			CollectionExtensions.ProjectIterator<T0, T1> iterator;
			if (this.state == -2 && this.initialThreadId == global::System.Environment.CurrentManagedThreadId)
			{
				this.state = 0;
				iterator = this;
			}
			else
			{
				iterator = new CollectionExtensions.ProjectIterator<T0, T1>(0);
			}
			iterator.source = this.sourceParameter;
			// The tag is copied per enumerator in the same way as the source.
			iterator.tag = this.tagParameter;
			return iterator;
		}

		[global::System.Diagnostics.DebuggerHidden]
		global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
		{
			return ((global::System.Collections.Generic.IEnumerable<T1>)this).GetEnumerator();
		}

		T1 global::System.Collections.Generic.IEnumerator<T1>.Current
		{
			[global::System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[global::System.Diagnostics.DebuggerHidden]
		void global::System.Collections.IEnumerator.Reset()
		{
			throw new global::System.NotSupportedException();
		}

		object global::System.Collections.IEnumerator.Current
		{
			[global::System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		private int state;

		private T1 current;

		private int initialThreadId;

		private global::System.Collections.Generic.IEnumerable<T0> source;

		public global::System.Collections.Generic.IEnumerable<T0> sourceParameter;

		private object tag;

		public object tagParameter;

		private global::System.Collections.Generic.IEnumerator<T0> enumerator;

		private global::System.Collections.Generic.IEnumerator<Node4> innerEnumerator;
	}
}

/// <summary>
/// Both handlers throw NotImplementedException with a message from ErrorReporter, whatever argument
/// they get.
/// </summary>
internal sealed class UnsupportedComponent : global::System.ComponentModel.Component
{
	protected void OnUnsupportedA(UnsupportedSource a)
	{
		throw new global::System.NotImplementedException(ErrorReporter.GetMessage(ResourceStrings2.GetString(-923559836)));
	}

	protected void OnUnsupportedB(UnimplementedBridge a)
	{
		throw new global::System.NotImplementedException(ErrorReporter.GetMessage(ResourceStrings2.GetString(-923559900)));
	}
}

/// <summary>
/// Visitor that compares each node's first two points by distance from a fixed origin and turns the
/// result into one bit.
/// </summary>
internal sealed class QuadrantEncoder : IVisitor4
{
	internal QuadrantEncoder(DrawingExportContext a, Vector3D2 b)
	{
		this.context = a;
		this.origin = b;
	}

	public void Visit(VisitableNode a)
	{
		// Needs at least two points: index 0 is taken as the start and index 1 as the end.
		Vector3D2 start = a.Geometry.GetPoints()[0];
		Vector3D2 end = a.Geometry.GetPoints()[1];
		// Euclidean distances; for example, with the origin at zero, a start of (3,4,0) gives 5
		// and an end of (1,0,0) gives 1, so flag is true.
		double num = global::System.Math.Sqrt((start - this.origin).MagnitudeSquared());
		double num2 = global::System.Math.Sqrt((end - this.origin).MagnitudeSquared());
		// A tie also counts as 1.
		bool flag = num - num2 >= 0.0;
		// While the prefix is '0', bits are gathered here; every four bits form a number whose
		// formatted first character becomes the new prefix.
		if (this.context.GetPrefixChar() == '0')
		{
			if (flag)
			{
				// Bits fill from the lowest upward: the first visit sets bit 0 and the fourth sets
				// bit 3, so bits stays within 0 to 15.
				this.bits |= 1 << this.bitCount;
			}
			this.bitCount++;
			if (this.bitCount > 3)
			{
				string text = this.bits.ToString(ResourceStrings2.GetString(-923307351));
				this.context.SetPrefixChar(text[0]);
				char c = this.context.GetPrefixChar();
				// Prefix '2' turns alternate mode off and '3' turns it on; any other character
				// leaves it unchanged.
				if (c == '2')
				{
					this.context.SetAlternateModeEnabled(false);
				}
				else if (c == '3')
				{
					this.context.SetAlternateModeEnabled(true);
				}
				// Resets the group, so if the new prefix is still '0' the next four visits build a
				// fresh value.
				this.bits = 0;
				this.bitCount = 0;
			}
		}
		else
		{
			// Once the prefix is no longer '0', each bit goes straight to the context's fallback
			// source.
			this.context.GetFallbackSource().WriteBit(flag);
		}
	}

	private readonly DrawingExportContext context;

	private readonly Vector3D2 origin;

	private int bits;

	private int bitCount;
}

internal sealed class PointLayer : Painter
{
	/// <summary>
	/// Keeps the caller's list reference, so later changes to that list are seen here.
	/// </summary>
	public PointLayer(global::System.Collections.Generic.List<Vector3D2> a)
	{
		this.points = a;
	}

	public ZenviNor.Color GetColor()
	{
		return this.color;
	}

	public void SetColor(ZenviNor.Color a)
	{
		this.color = a;
	}

	public global::System.Collections.Generic.List<Vector3D2> GetPoints()
	{
		return this.points;
	}

	public void SetPoints(global::System.Collections.Generic.List<Vector3D2> a)
	{
		this.points = a;
	}

	/// <summary>
	/// Double dispatch: the visitor's overload for PointLayer receives this object.
	/// </summary>
	public override void Paint(IEntityVisitor a)
	{
		a.Visit(this);
	}

	private global::System.Collections.Generic.List<Vector3D2> points;

	private ZenviNor.Color color;
}

internal sealed class XmpMetadataReader2 : StoreBase, IXmlDocumentLoader
{
	/// <summary>
	/// Throws on a null document. It returns null unless exactly one element has the looked-up tag
	/// and that node is an XmlElement. Otherwise every attribute becomes a property.
	/// </summary>
	public ConfigSettings LoadDocument(global::System.Xml.XmlDocument a)
	{
		if (a == null)
		{
			throw new global::System.ArgumentNullException(ResourceStrings2.GetString(-923408018));
		}
		global::System.Xml.XmlNodeList elementsByTagName = a.GetElementsByTagName(ResourceStrings2.GetString(-923408013));
		// Zero matches and several matches both give null rather than an error.
		if (elementsByTagName.Count != 1)
		{
			return null;
		}
		global::System.Xml.XmlElement xmlElement = elementsByTagName[0] as global::System.Xml.XmlElement;
		if (xmlElement == null)
		{
			return null;
		}
		// A wrong namespace is an error, not a null result; the message includes the whole
		// document's inner XML.
		if (xmlElement.NamespaceURI != ResourceStrings2.GetString(-923408059))
		{
			throw new ZenviNor.CadExceptions.XmpException(string.Format(ResourceStrings2.GetString(-923408077), a.InnerXml));
		}
		ConfigSettings settings = new ConfigSettings();
		if (xmlElement.HasAttributes)
		{
			// Uses the qualified Name, prefix included; namespace declaration attributes are part
			// of Attributes and are added too.
			foreach (object obj in xmlElement.Attributes)
			{
				global::System.Xml.XmlAttribute xmlAttribute = (global::System.Xml.XmlAttribute)obj;
				settings.AddProperty(xmlAttribute.Name, xmlAttribute.Value);
			}
		}
		return settings;
	}
}

/// <summary>
/// Base scene handler; each instance builds its own camera, lights, operand stack, context holder
/// and font metrics, and passes a cursor's steps to its subclass.
/// </summary>
internal abstract class CadHandlerBase : ISceneContext
{
	public CadHandlerBase(ItemHolder3 a)
	{
		this.operandStack = new OperandStack();
		this.context = new SceneCamera();
		this.lights = new SceneLights();
		this.contextHolder = new ContextHolder13();
		this.metrics = new FontMetrics();
		this.host = a;
		// The logger comes from the service locator's primary engine when the handler is
		// constructed.
		this.logSink = ServiceLocator2.GetInstance().GetPrimaryEngine().GetLogger();
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public SceneCamera GetCamera()
	{
		return this.context;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public SceneLights GetLights()
	{
		return this.lights;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public ContextHolder13 GetContextHolder()
	{
		return this.contextHolder;
	}

	/// <summary>
	/// Returns the operand stack built in the constructor.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public OperandStack GetTextures()
	{
		return this.operandStack;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public FontMetrics GetFonts()
	{
		return this.metrics;
	}

	/// <summary>
	/// Returns the logger taken at construction.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public ILogger GetLayers()
	{
		return this.logSink;
	}

	/// <summary>
	/// Returns the holder passed to the constructor.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public ItemHolder3 GetViewports()
	{
		return this.host;
	}

	public SlotForwarder GetOwner()
	{
		return this.owner;
	}

	public void SetOwner(SlotForwarder a)
	{
		this.owner = a;
	}

	/// <summary>
	/// Creates a cursor over the buffer and calls Finish once for each Advance that returns true.
	/// Any exception from CreateCursor, Advance or Finish is wrapped in a DecodeException that
	/// keeps the original as its inner exception.
	/// </summary>
	public void SetRoot(SegmentedBuffer a)
	{
		SequenceCursor cursor = null;
		try
		{
			cursor = this.CreateCursor(a);
			while (cursor.Advance())
			{
				this.Finish(cursor);
			}
		}
		catch (global::System.Exception ex)
		{
			throw new DecodeException(ResourceStrings2.GetString(-923714024), ex);
		}
	}

	protected abstract SequenceCursor CreateCursor(SegmentedBuffer p0);

	protected abstract void Finish(SequenceCursor p0);

	/// <summary>
	/// The key is the runtime type's full name plus the message, so each subclass logs a given
	/// message once per process, while two subclasses can each log it.
	/// </summary>
	protected void WarnOnce(string a)
	{
		string text = base.GetType().FullName + a;
		if (!CadHandlerBase.reportedWarnings.ContainsKey(text))
		{
			object obj = CadHandlerBase.syncRoot;
			lock (obj)
			{
				// The first check skips the lock for keys already reported; this second check,
				// under the lock, stops two threads from both adding and logging the same key.
				if (!CadHandlerBase.reportedWarnings.ContainsKey(text))
				{
					CadHandlerBase.reportedWarnings.Add(text, a);
					this.logSink.Log(string.Format(ResourceStrings2.GetString(-923713593), a));
				}
			}
		}
	}

	protected SceneCamera context;

	protected SceneLights lights;

	protected ContextHolder13 contextHolder;

	protected OperandStack operandStack;

	protected FontMetrics metrics;

	protected ItemHolder3 host;

	protected ILogger logSink;

	private SlotForwarder owner;

	private static object syncRoot = new object();

	/// <summary>
	/// Shared by every handler instance and type; entries are never removed.
	/// </summary>
	private static global::System.Collections.Hashtable reportedWarnings = new global::System.Collections.Hashtable();

	public delegate void Notifier();
}

internal sealed class HandlerFactory2 : NormalGeneratingNode
{
	internal override StyledElement CreateElement()
	{
		return new DefaultStyledElement();
	}
}

internal sealed class DefaultValueProvider3 : ShapeSettings
{
	[global::System.Runtime.CompilerServices.SpecialName]
	internal override BoundedDrawable2 CreateContext()
	{
		return null;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		return global::System.Convert.ToByte('.');
	}
}

/// <summary>
/// Keeps chunks of a shared array loaded while their total size stays under a limit. A queue of
/// array indices records the load order, so the earliest loaded chunk is evicted first.
/// </summary>
internal sealed class BoundedCache<T0> : ItemBuffer<T0>
{
	public BoundedCache(QueueSettings a, ChunkBuffer<T0>[] b, int c) : base(a, b, c)
	{
		this.evictionQueue = new global::System.Collections.Generic.Queue<int>(b.Length);
		this.evictionCount = 0;
	}

	/// <summary>
	/// A chunk that is already loaded (Items not null) is left alone and not queued again. If the
	/// current total plus this chunk's size would pass Host.GetTimeout(), one chunk is evicted
	/// before loading. Example: a total of 900, item size 50 and Offset 100 give 1050 against a
	/// limit of 1000, so one eviction runs.
	/// </summary>
	public override void InsertItem(ChunkBuffer<T0> a, int b)
	{
		if (a.Items != null)
		{
			return;
		}
		if (this.GetTotalSize() + this.GetItemSize() + a.Offset > Host.GetTimeout())
		{
			this.Evict();
		}
		this.Load(a, b);
	}

	/// <summary>
	/// Under this object's monitor, zeroes the size count and forgets the load order; chunks keep
	/// their Items, and Evict finds nothing until new chunks load.
	/// </summary>
	public override void Flush()
	{
		bool flag = false;
		try
		{
			global::System.Threading.Monitor.Enter(this, ref flag);
			this.SetTotalSize(0L);
			this.evictionQueue.Clear();
			this.evictionCount = 0;
		}
		finally
		{
			if (flag)
			{
				global::System.Threading.Monitor.Exit(this);
			}
		}
	}

	/// <summary>
	/// After the base swaps in the new array, keeps only the queued indices that fit inside it, in
	/// their original order. Example: a queue of [5, 1, 8] with a new length of 6 becomes [5, 1].
	/// </summary>
	public override void ReplaceItems(ChunkBuffer<T0>[] a)
	{
		base.ReplaceItems(a);
		global::System.Collections.Generic.Queue<int> queue = new global::System.Collections.Generic.Queue<int>(a.Length);
		int num = a.Length;
		while (this.evictionQueue.Count > 0)
		{
			int num2 = this.evictionQueue.Dequeue();
			if (num2 < num)
			{
				queue.Enqueue(num2);
			}
		}
		this.evictionQueue = queue;
	}

	/// <summary>
	/// Evicts until the total fits, or until the queue is empty.
	/// </summary>
	protected override void EnsureCapacity(long a)
	{
		// Breaking when Evict returns false stops an endless loop once the queue is empty.
		while (this.GetTotalSize() > a)
		{
			if (!this.Evict())
			{
				break;
			}
		}
	}

	/// <summary>
	/// Returns false only for an empty queue; a dequeued chunk that is already unloaded counts as
	/// success and leaves the total unchanged.
	/// </summary>
	private bool Evict()
	{
		if (this.evictionQueue.Count == 0)
		{
			return false;
		}
		int key = this.evictionQueue.Dequeue();
		ChunkBuffer<T0> chunk = this.GetItems()[key];
		lock (chunk)
		{
			if (chunk.Items == null)
			{
				return true;
			}
			this.BeginEviction();
			// The same amount that Load added: item size plus the chunk's Offset.
			long num2 = this.GetItemSize() + chunk.Offset;
			// The observer stores the chunk before Items is cleared; IsCompressed tells a later
			// Load to restore it.
			this.GetObserver().Store(key, chunk);
			chunk.IsCompressed = true;
			chunk.Items = null;
			this.SetTotalSize(this.GetTotalSize() - num2);
			// Post-increment means a collection runs on every 31st real eviction (counter values 0
			// through 30), then the count restarts; the collection is skipped when GetEnabled is
			// true.
			int num3 = this.evictionCount;
			this.evictionCount = num3 + 1;
			if (num3 >= 30)
			{
				this.evictionCount = 0;
				if (!this.GetEnabled())
				{
					global::System.GC.Collect();
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Tries a evictions in total, even after one returns false, and reports whether any of them
	/// returned true.
	/// </summary>
	private bool Evict(int a)
	{
		bool flag = false;
		while (a-- > 0)
		{
			if (this.Evict())
			{
				flag = true;
			}
		}
		return flag;
	}

	/// <summary>
	/// Before building the items, asks for a native block of twice the chunk's size. On
	/// OutOfMemoryException it evicts up to three chunks, collects, and retries recursively; it
	/// rethrows once nothing can be evicted.
	/// </summary>
	private void Load(ChunkBuffer<T0> a, int b)
	{
		try
		{
			// Example: item size 1000 and Offset 24 give 2048.
			long num = ((long)this.GetItemSize() + a.Offset) * 2L;
			int num2 = Host.GetBatchSize();
			NativeMemoryHelper.AllocateUnmanagedBlock(num, num2);
			a.Items = this.AllocateItems();
			// A chunk evicted earlier gets its data back from the observer under its index b.
			if (a.IsCompressed)
			{
				this.GetObserver().Restore(b, a);
			}
			// The index is queued and counted only after the load succeeds, so a failed load is
			// neither queued nor added to the total.
			this.evictionQueue.Enqueue(b);
			this.SetTotalSize(this.GetTotalSize() + ((long)this.GetItemSize() + a.Offset));
		}
		catch (global::System.OutOfMemoryException)
		{
			if (this.Evict(3))
			{
				global::System.GC.Collect();
				this.Load(a, b);
			}
			else
			{
				throw;
			}
		}
	}

	private global::System.Collections.Generic.Queue<int> evictionQueue;

	private int evictionCount;
}

internal struct ShortTriple
{
	public ShortTriple(short a, short b, short c)
	{
		this.first = a;
		this.second = b;
		this.third = c;
	}

	/// <summary>
	/// b is a triple index, not an element index: b = 2 reads a[6], a[7] and a[8].
	/// </summary>
	public static ShortTriple FromArray(short[] a, int b)
	{
		b *= 3;
		return new ShortTriple(a[b], a[b + 1], a[b + 2]);
	}

	public readonly short second;

	public readonly short first;

	public readonly short third;
}

internal sealed class BooleanConverter : EnumConverterBase<BooleanValue>
{
	/// <summary>
	/// Only False and True have text; any other value throws.
	/// </summary>
	public override string Encode(BooleanValue a)
	{
		if (a == BooleanValue.False)
		{
			return ResourceStrings2.GetString(-923434261);
		}
		if (a == BooleanValue.True)
		{
			return ResourceStrings2.GetString(-923518637);
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}

	/// <summary>
	/// Uses the same resource keys as Encode, so encoded text parses back. Unknown text throws
	/// ArgumentException instead of returning false, and the input is lowercased with the current
	/// culture before comparing.
	/// </summary>
	public override bool TryParse(string a, out BooleanValue b)
	{
		string a2;
		if ((a2 = a.ToLower()) == ResourceStrings2.GetString(-923434261))
		{
			b = BooleanValue.False;
			return true;
		}
		if (a2 == ResourceStrings2.GetString(-923518637))
		{
			b = BooleanValue.True;
			return true;
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923431729));
	}
}

/// <summary>
/// Adaptive Huffman tree kept in an array. Node 1 is the root, and node k starts with children 2k
/// and 2k+1. Leaves sit at indices a to 2a-1, and leafIndex maps each symbol to its current node.
/// </summary>
internal sealed class HuffmanTable
{
	public HuffmanTable(int a)
	{
		this.symbolCount = a;
		// FloorLog2 never returns 0, so num is nonzero exactly when a is 257 to 511; its value
		// serves only as that flag.
		int num = (a > 256 && a < 512) ? HuffmanTable.FloorLog2(a - 257) : 0;
		this.leafIndex = new short[a];
		int i = 2 * a;
		this.nodes = new HuffmanTable.HuffmanNode[i];
		for (int j = 0; j < i; j++)
		{
			this.nodes[j] = default(HuffmanTable.HuffmanNode);
		}
		// Every node except the root starts with parent k/2 and weight 1; ComputeWeight then
		// overwrites the internal weights.
		for (int k = 2; k < i; k++)
		{
			this.nodes[k].parent = (short)(k / 2);
			this.nodes[k].weight = 1;
		}
		int l = 1;
		// With a symbols there are a-1 internal nodes. Example: a = 4 gives internal nodes 1 to 3,
		// where node 2 has children 4 and 5 and node 3 has children 6 and 7.
		while (l < a)
		{
			this.nodes[l].left = (short)(2 * l);
			this.nodes[l].right = (short)(2 * l + 1);
			l++;
		}
		// Symbol -1 marks nodes 0 to a-1 as internal; leaf a+m holds symbol m and has no children.
		int m = 0;
		while (m < a)
		{
			this.nodes[m].symbol = -1;
			this.nodes[a + m].symbol = (short)m;
			this.nodes[a + m].left = -1;
			this.nodes[a + m].right = -1;
			this.leafIndex[m] = (short)(a + m);
			m++;
		}
		// Sums the leaf weights of 1 upward, so the root starts at weight a.
		this.ComputeWeight(1);
		if (num != 0)
		{
			// Biased start: symbols 256 and 257 (where present) get one extra hit, and the
			// last-but-two and last-but-one symbols get 12 and 6, so they begin with shorter codes.
			this.IncrementWeight((int)this.leafIndex[256]);
			if (a > 257)
			{
				this.IncrementWeight((int)this.leafIndex[257]);
			}
			for (int i2 = 0; i2 < 12; i2++)
			{
				this.IncrementWeight((int)this.leafIndex[a - 3]);
			}
			for (int i2 = 0; i2 < 6; i2++)
			{
				this.IncrementWeight((int)this.leafIndex[a - 2]);
			}
			return;
		}
		// Otherwise every symbol gets two extra hits, so each leaf ends at weight 3 and the root
		// at 3a.
		for (int n = 0; n < 2; n++)
		{
			for (int i2 = 0; i2 < a; i2++)
			{
				this.IncrementWeight((int)this.leafIndex[i2]);
			}
		}
	}

	/// <summary>
	/// Scans from bit 31 down and returns one more than the index of the highest set bit. Example:
	/// 43 (binary 101011) gives 6, while 0 and 1 both give 1.
	/// </summary>
	public static int FloorLog2(int a)
	{
		int i;
		for (i = 32; i > 1; i--)
		{
			if ((a & 1 << i - 1) != 0)
			{
				break;
			}
		}
		return i;
	}

	/// <summary>
	/// Walks from node a up to the root, adding one to each node's weight. If nodes are in
	/// non-increasing weight order by index before the call, each node is first swapped to the
	/// front of its run of equal weights, which keeps that order.
	/// </summary>
	public void IncrementWeight(int a)
	{
		while (a != 1)
		{
			int num = this.nodes[a].weight;
			int num2 = a - 1;
			// Walks back over the nodes that have the same weight; the increment after the loop
			// lands on the first node of that run.
			if (this.nodes[num2].weight == num)
			{
				do
				{
					num2--;
				}
				while (this.nodes[num2].weight == num);
				num2++;
				// Index 1 is the root, which is never swapped.
				if (num2 > 1)
				{
					this.SwapNodes(a, num2);
					a = num2;
				}
			}
			this.nodes[a].weight = ++num;
			// Moves on to the parent of the node's current position, which is the new position
			// after any swap.
			a = (int)this.nodes[a].parent;
		}
		this.nodes[a].weight += 1;
	}

	/// <summary>
	/// Post-order sum: a leaf returns its stored weight, and an internal node stores and returns
	/// the sum of its two children.
	/// </summary>
	private int ComputeWeight(int a)
	{
		if (this.nodes[a].symbol < 0)
		{
			this.nodes[a].weight = this.ComputeWeight((int)this.nodes[a].left) + this.ComputeWeight((int)this.nodes[a].right);
		}
		return this.nodes[a].weight;
	}

	/// <summary>
	/// Swaps whole records but keeps each position's parent, so the subtrees move between fixed
	/// slots. Children of a moved internal node are then repointed to its new index, and a moved
	/// leaf's symbol is remapped in leafIndex. Example: swapping leaf 5 (symbol 1) with internal
	/// node 3 (children 6 and 7) sets leafIndex[1] to 3 and sets the parent of nodes 6 and 7 to 5.
	/// </summary>
	private void SwapNodes(int a, int b)
	{
		short parentA = this.nodes[a].parent;
		short parentB = this.nodes[b].parent;
		HuffmanTable.HuffmanNode node = this.nodes[a];
		this.nodes[a] = this.nodes[b];
		this.nodes[b] = node;
		this.nodes[a].parent = parentA;
		this.nodes[b].parent = parentB;
		int symbol = (int)this.nodes[a].symbol;
		if (symbol < 0)
		{
			this.nodes[(int)this.nodes[a].left].parent = (short)a;
			this.nodes[(int)this.nodes[a].right].parent = (short)a;
		}
		else
		{
			this.leafIndex[symbol] = (short)a;
		}
		symbol = (int)this.nodes[b].symbol;
		if (symbol < 0)
		{
			this.nodes[(int)this.nodes[b].left].parent = (short)b;
			this.nodes[(int)this.nodes[b].right].parent = (short)b;
			return;
		}
		this.leafIndex[symbol] = (short)b;
	}

	public HuffmanTable.HuffmanNode[] nodes;

	public short[] leafIndex;

	private int symbolCount;

	/// <summary>
	/// symbol is -1 for internal nodes, and left and right are -1 for leaves.
	/// </summary>
	public struct HuffmanNode
	{
		public short parent;

		public short left;

		public short right;

		public short symbol;

		public int weight;
	}
}
