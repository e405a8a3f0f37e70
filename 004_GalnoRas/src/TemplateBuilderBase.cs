/*
 * Builds a render tree from a template. A subclass's Execute walks the template and calls the
 * protected Add, Begin/End and section helpers, which append nodes to the container on top of a
 * stack together with the innermost open band. A Begin pushes a container; the matching End pops
 * it, checks its type, records the end id and flag, has the serializer validate the range and
 * appends it to its parent. RenderCore sets the shared fields, pushes the root writer and turns
 * template errors into a cell error report or an exception. The state-taking Render resumes from a
 * snapshot taken by AddConditionalText.
 */
using System;
using System.Collections.Generic;

internal abstract class TemplateBuilderBase : TemplateBase
{
	private ITemplateEngine _engine;

	private ICellReader _cellReader;

	private ISerializer _serializer;

	private ElementSettings _settings;

	private ChartSeriesBuilder _chartBuilder;

	private bool _wrapError;

	private ChangeTracker _tracker;

	/// <summary>
	/// Open containers with the root EntityWriter at the bottom; AppendElement always adds to the
	/// top one.
	/// </summary>
	private readonly Stack<ChainedTerm> _containers = new Stack<ChainedTerm>();

	/// <summary>
	/// Open bands only, kept apart from _containers so nodes get their innermost band even inside
	/// nested non-band containers.
	/// </summary>
	private readonly Stack<BandNode> _bands = new Stack<BandNode>();

	/// <summary>
	/// Deferred error reports from QueueItem, written only after Execute completes without a
	/// template error.
	/// </summary>
	private readonly List<CompositeKey> _errorReportParameters = new List<CompositeKey>();

	[MarkerAttribute2(true)]
	protected abstract void Execute();

	protected abstract string Localize(string message);

	protected abstract char GetDelimiter();

	protected TemplateBuilderBase()
	{
	}

	/// <summary>
	/// Fresh render: a new tracker, and isRoot true for the root writer.
	/// </summary>
	RenderResult TemplateBase.Render(ITemplateEngine engine, ICellReader cellReader, ISerializer serializer, ElementSettings settings, bool wrapError)
	{
		ChangeTracker tracker = new ChangeTracker();
		return RenderCore(engine, cellReader, serializer, settings, wrapError, tracker, true);
	}

	/// <summary>
	/// Resumed render from a RenderState made by CreateRenderState. It shares the original tracker,
	/// so a key already recorded there (e.g. one whose render failed with wrapped errors) yields
	/// null instead of rendering again.
	/// </summary>
	RenderResult TemplateBase.Render(ITemplateEngine engine, ICellReader cellReader, ISerializer serializer, object state)
	{
		RenderState renderState = state as RenderState;
		ChangeTracker tracker = renderState.GetTracker();
		if (tracker.GetItems().Contains(serializer.GetCurrentKey()))
		{
			return null;
		}
		// The engine must be back in its captured state before Execute parses again.
		engine.RestoreState(renderState.GetEngineState());
		return RenderCore(engine, cellReader, serializer, renderState.GetSettings(), renderState.GetWrapError(), tracker, false);
	}

	/// <summary>
	/// Overwrites every shared field, so one instance serves one render at a time; the helpers
	/// called from Execute read these fields.
	/// </summary>
	private RenderResult RenderCore(ITemplateEngine engine, ICellReader cellReader, ISerializer serializer, ElementSettings settings, bool wrapError, ChangeTracker tracker, bool isRoot)
	{
		_engine = engine;
		_cellReader = cellReader;
		_serializer = serializer;
		_settings = settings;
		_wrapError = wrapError;
		_tracker = tracker;
		EntityWriter root = new EntityWriter(_tracker, isRoot);
		_containers.Push(root);
		// Drops reports left over from an earlier render that ended in a template error.
		_errorReportParameters.Clear();
		try
		{
			Execute();
		}
		catch (ChartTemplateException ex)
		{
			// The stacks are cleared so the next render starts empty; queued reports are not
			// flushed on this path.
			_containers.Clear();
			_bands.Clear();
			if (_wrapError)
			{
				// Wrapped mode reports the message at the current cell's location and records the
				// serializer's current key in the tracker, which makes the state-taking Render
				// return null for that key later.
				IFormulaCell cell = _cellReader.GetCurrentCell();
				_serializer.ReportError(cell.GetLocation(), string.Format(" Error! {0} ", ex.Message));
				_tracker.GetItems().Add(_serializer.GetCurrentKey());
				return null;
			}
			// Otherwise only the localized message survives; the original exception is not
			// attached.
			throw new InvalidOperationException(Localize(ex.Message));
		}
		FlushErrorReports();
		// Any Begin without its End leaves a container above the root, so this pop returns
		// something else.
		if (_containers.Pop() != root)
		{
			throw new InvalidOperationException("Unexpected end of template.");
		}
		return root;
	}

	protected IObjectHolder ResolveValue()
	{
		return _engine.ParseValue(_cellReader, GetDelimiter());
	}

	protected KeyParameterPair ResolveFormat()
	{
		return _engine.ParseMany(_cellReader, GetDelimiter());
	}

	protected void Flush()
	{
		_engine.ResetParser();
	}

	protected ContentPair ResolveStyle()
	{
		return _engine.ParseScope(_cellReader, GetDelimiter());
	}

	protected void AddTextField(ObjectPair key, IObjectHolder value, string format, FieldFormat fieldFormat, CaseStyle caseStyle, bool flag)
	{
		AppendElement(new FormattedValueHandler(key, value, format, fieldFormat, caseStyle, flag));
	}

	protected void AddHyperlink(ObjectPair key, IObjectHolder value, FitMode fitMode)
	{
		AppendElement(new HyperlinkNode(key, value, fitMode));
	}

	protected void AddPicture(ObjectPair key, IObjectHolder value, TextShapeData shapeData)
	{
		AppendElement(new ResultWriter(key, value, shapeData, _settings));
	}

	/// <summary>
	/// When captureState is set, the node carries a snapshot of settings, engine state, wrap mode
	/// and tracker for a later resumed Render.
	/// </summary>
	protected void AddConditionalText(ObjectPair key, IObjectHolder value, bool captureState, bool flag)
	{
		object state = captureState ? CreateRenderState() : null;
		ScopeBinder binding = new ValueBinding(key, value, _serializer.TargetType(), flag, state);
		AppendElement(binding);
	}

	protected void AddComparison(ObjectPair key, IObjectHolder left, IObjectHolder right)
	{
		AppendElement(new ComparisonNode2(key, left, right));
	}

	/// <summary>
	/// Starts a chart section: the builder is held in _chartBuilder and its data source is entered
	/// as a scope frame. The AppendValue and SetSpan helpers below need the section open, which
	/// HasActiveSection reports.
	/// </summary>
	protected void BeginSection(ObjectPair key, KeyParameterPair parameters, string name, int count)
	{
		_chartBuilder = new ChartSeriesBuilder(key, parameters, name, count);
		_engine.Scope().GetFrames().Enter(_chartBuilder.GetDataSource());
	}

	protected void AppendValue(IObjectHolder value)
	{
		_chartBuilder.SetSharedXValueExpression(_engine.Resolve(value));
	}

	protected void SetSpanText(int index, IObjectHolder value)
	{
		_chartBuilder.SetXValueExpression(index, _engine.Resolve(value));
	}

	protected void SetSpanStyle(int index, IObjectHolder value)
	{
		_chartBuilder.SetYValueExpression(index, _engine.Resolve(value));
	}

	/// <summary>
	/// Unlike the text, style and font setters, this one, SetSpanColor and SetSpanSize pass the
	/// holder unresolved.
	/// </summary>
	protected void SetSpanLink(int index, IObjectHolder value)
	{
		_chartBuilder.SetSeriesColorExpression(index, value);
	}

	protected void SetSpanColor(int index, IObjectHolder value)
	{
		_chartBuilder.SetPointColorExpression(index, value);
	}

	protected void SetSpanFont(int index, IObjectHolder value)
	{
		_chartBuilder.SetBubbleSizeExpression(index, _engine.Resolve(value));
	}

	protected void SetSpanFlags(int index, bool bubble, bool scatter)
	{
		_chartBuilder.SetBubbleSeries(index, bubble);
		_chartBuilder.SetScatterSeries(index, scatter);
	}

	protected void SetSpanSize(int index, IObjectHolder value)
	{
		_chartBuilder.SetRemovalFlagExpression(index, value);
	}

	/// <summary>
	/// Validates before appending, then leaves the scope frame entered by BeginSection and clears
	/// the builder.
	/// </summary>
	protected void EndSection()
	{
		_chartBuilder.ValidateSeries();
		AppendElement(_chartBuilder);
		_engine.Scope().GetFrames().Leave(_chartBuilder.GetDataSource());
		_chartBuilder = null;
	}

	protected void AddLineBreak(ObjectPair key)
	{
		AppendElement(new LineBreakNode(key));
	}

	protected void AddSpacer(ObjectPair key, ContentPair content)
	{
		AppendElement(new RequestHandler(key, content));
	}

	protected void AddIf(ObjectPair key, ConditionExpression condition, IObjectHolder value)
	{
		AppendElement(new AttributeApplyingHandler(key, condition, value));
	}

	protected void AddPageBreak(ObjectPair key)
	{
		AppendElement(new ListAddProcessor(key));
	}

	protected void AddField(ObjectPair key, IObjectHolder value)
	{
		AppendElement(new ConditionalExpressionOperator(key, value));
	}

	protected void AddRange(ObjectPair key, IObjectHolder first, IObjectHolder second)
	{
		AppendElement(new ListItemBuilder(key, first, second));
	}

	/// <summary>
	/// The band goes on both stacks and its data source is entered, so nodes added before EndBand
	/// see its frame.
	/// </summary>
	protected void BeginBand(object startId, KeyParameterPair parameters)
	{
		BandNode band = new BandNode(new ObjectPair(startId), parameters);
		_containers.Push(band);
		_bands.Push(band);
		_engine.Scope().GetFrames().Enter(band.GetDataSource());
	}

	protected void EndBand(object endId, bool flag)
	{
		BandNode band = _containers.Pop() as BandNode;
		if (band == null)
		{
			throw new ChartTemplateException("A band end is not expected.");
		}
		// Popped before CloseContainer so the closed band is appended with its enclosing band, not
		// with itself. A mismatched end has already removed a container, but the error path in
		// RenderCore clears both stacks.
		_bands.Pop();
		CloseContainer(band, endId, flag);
		// The frame is left only after validation and appending.
		_engine.Scope().GetFrames().Leave(band.GetDataSource());
	}

	protected void BeginContainer(object startId)
	{
		FlagTrackingReader condition = new FlagTrackingReader(new ObjectPair(startId));
		_containers.Push(condition);
	}

	protected void EndContainer(object endId, bool flag)
	{
		FlagTrackingReader condition = _containers.Pop() as FlagTrackingReader;
		if (condition == null)
		{
			throw new ChartTemplateException("A condition end is not expected.");
		}
		CloseContainer(condition, endId, flag);
	}

	protected void BeginOption(object startId, IObjectHolder value)
	{
		ConditionalFilter option = new ConditionalFilter(new ObjectPair(startId), value);
		_containers.Push(option);
	}

	protected void EndOption(object endId, bool flag)
	{
		ConditionalFilter option = _containers.Pop() as ConditionalFilter;
		if (option == null)
		{
			throw new ChartTemplateException("An option end is not expected.");
		}
		CloseContainer(option, endId, flag);
	}

	protected void BeginColorSetting(object startId, IObjectHolder color)
	{
		FillColorComparer colorSetting = new FillColorComparer(new ObjectPair(startId), color);
		_containers.Push(colorSetting);
	}

	protected void EndColorSetting(object endId, bool flag)
	{
		FillColorComparer colorSetting = _containers.Pop() as FillColorComparer;
		if (colorSetting == null)
		{
			throw new ChartTemplateException("A background color setting end is not expected.");
		}
		CloseContainer(colorSetting, endId, flag);
	}

	protected void BeginBookmark(object startId, IObjectHolder name)
	{
		BookmarkNameHandler bookmark = new BookmarkNameHandler(new ObjectPair(startId), name);
		_containers.Push(bookmark);
	}

	protected void EndBookmark(object endId, bool flag)
	{
		BookmarkNameHandler bookmark = _containers.Pop() as BookmarkNameHandler;
		if (bookmark == null)
		{
			throw new ChartTemplateException("A bookmark end is not expected.");
		}
		CloseContainer(bookmark, endId, flag);
	}

	/// <summary>
	/// Completes the container's start/end pair and validates it through the serializer. A non-null
	/// message aborts the render as a template error; otherwise the container is appended to the
	/// new top, its parent.
	/// </summary>
	private void CloseContainer(ChainedTerm container, object endId, bool flag)
	{
		ObjectPair pair = container.GetPair();
		pair.SetSecond(endId);
		pair.SetFlag(flag);
		string error = _serializer.Validate((NodeRange2)pair);
		if (error != null)
		{
			throw new ChartTemplateException(error);
		}
		AppendElement((ScopeBinder)container);
	}

	private void AppendElement(ScopeBinder element)
	{
		ChainedTerm container = _containers.Peek();
		// Outside any band the element gets a null band.
		BandNode band = (_bands.Count != 0) ? _bands.Peek() : null;
		container.Append(element, band);
	}

	private object CreateRenderState()
	{
		// Captured when the node is added, so a resumed render restores the engine as it was at
		// this point.
		return new RenderState(_settings, _engine.SaveState(), _wrapError, _tracker);
	}

	private void FlushErrorReports()
	{
		foreach (CompositeKey errorReportParameter in _errorReportParameters)
		{
			// Each queued pair becomes one ReportError call, first and second passed in that
			// order, in queue order.
			_serializer.ReportError(errorReportParameter.First(), errorReportParameter.Second());
		}
		_errorReportParameters.Clear();
	}

	protected void QueueItem(object key, object value)
	{
		_errorReportParameters.Add(new CompositeKey(key, value));
	}

	protected ICellReader GetDocument()
	{
		return _cellReader;
	}

	protected ISerializer GetErrors()
	{
		return _serializer;
	}

	protected ElementSettings GetElementSettings()
	{
		return _settings;
	}

	protected bool HasActiveSection()
	{
		return _chartBuilder != null;
	}

	/// <summary>
	/// Snapshot taken by CreateRenderState and read back by the state-taking Render overload.
	/// </summary>
	private sealed class RenderState
	{
		private readonly ElementSettings _settings;

		private readonly object _engineState;

		private readonly bool _wrapError;

		private readonly ChangeTracker _tracker;

		internal RenderState(ElementSettings settings, object engineState, bool wrapError, ChangeTracker tracker)
		{
			_settings = settings;
			_engineState = engineState;
			_wrapError = wrapError;
			_tracker = tracker;
		}

		internal ElementSettings GetSettings()
		{
			return _settings;
		}

		internal object GetEngineState()
		{
			return _engineState;
		}

		internal bool GetWrapError()
		{
			return _wrapError;
		}

		internal ChangeTracker GetTracker()
		{
			return _tracker;
		}
	}
}
