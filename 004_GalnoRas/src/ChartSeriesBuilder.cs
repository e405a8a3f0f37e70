/*
 * Builds chart series from a template of expressions. The Set...Expression methods register x, y,
 * bubble-size, color and removal-flag expressions under a series index, and ValidateSeries checks
 * the template. Resolve then walks the data source and evaluates those expressions into points on
 * the serializer. Index i is the same slot in the series and removalFlags arrays and the index
 * passed to every serializer call. Within Resolve, removal flags are evaluated before any point is
 * added, then colors are set and points committed, and flagged series are dropped last. If no
 * record is enumerated, or every slot is flagged as removed, the serializer is reset instead.
 */
using System;
using System.Collections;
using System.Drawing;

internal sealed partial class ChartSeriesBuilder : ScopeBinder
{
	/// <summary>
	/// Both arrays get seriesCount slots, all null until a setter fills one; an index of
	/// seriesCount or more makes the setters' array access throw.
	/// </summary>
	internal ChartSeriesBuilder(ObjectPair pair, KeyParameterPair keyParameter, string chartName, int seriesCount) : base(pair)
	{
		this.dataSource = new IndexedCollectionEnumerator(keyParameter);
		this.chartName = chartName;
		this.series = new ChartSeriesBuilder.SeriesDefinition[seriesCount];
		this.removalFlags = new ChartSeriesBuilder.RemovalFlag[seriesCount];
	}

	/// <summary>
	/// Always returns None. Flags are computed before the removal flags are evaluated, so removed
	/// series still appear in BeginChart and are dropped only by RemoveFlaggedSeries after
	/// CommitPoints.
	/// </summary>
	protected override ScopeBinder.ResolveResult Resolve(ISerializer serializer, ObjectPair pair, IDictionary variables, TraversalState state)
	{
		serializer.BeginChart(pair.GetTarget(), this.GetSeriesFlags());
		this.EvaluateRemovalFlags();
		bool flag = false;
		// Enumeration is skipped entirely when every slot has a removal flag that reports removed;
		// an empty removalFlags array (seriesCount 0) also gives false here and leads to Reset.
		if (this.HasRemainingSeries())
		{
			// The enumerated element is never read; each step only triggers one AddPoints call,
			// and flag records that at least one step happened.
			foreach (object arg in this.dataSource)
			{
				flag = true;
				this.AddPoints(serializer);
			}
		}
		if (flag)
		{
			// Colors are set only after all points exist, the points are then committed, and only
			// after that are flagged series removed by index.
			this.ApplySeriesColors(serializer);
			serializer.CommitPoints();
			this.RemoveFlaggedSeries(serializer);
		}
		else
		{
			serializer.Reset();
		}
		serializer.EndChart();
		return ScopeBinder.ResolveResult.None;
	}

	private void EvaluateRemovalFlags()
	{
		// Each flag's expression is evaluated once per Resolve, and the result is handed to
		// Value2(bool) before any IsRemoved check in this pass; the unboxing cast throws if the
		// expression yields null.
		foreach (ChartSeriesBuilder.RemovalFlag removalFlag in this.removalFlags)
		{
			if (removalFlag != null)
			{
				removalFlag.Value2((bool)removalFlag.Value2().Object());
			}
		}
	}

	private bool HasRemainingSeries()
	{
		foreach (ChartSeriesBuilder.RemovalFlag removalFlag in this.removalFlags)
		{
			// A slot with no removal flag counts as remaining even when no series is defined
			// there, so one unflagged slot is enough to return true.
			if (removalFlag == null || !removalFlag.IsRemoved())
			{
				return true;
			}
		}
		return false;
	}

	private void AddPoints(ISerializer serializer)
	{
		// The shared x-value is evaluated once per record and reused, so every series gets the
		// same x for that record.
		object obj = (this.sharedXValue != null) ? (this.sharedXValue.Object()) : null;
		for (int i = 0; i < this.series.Length; i++)
		{
			ChartSeriesBuilder.SeriesDefinition definition = this.series[i];
			if (definition != null)
			{
				ChartSeriesBuilder.RemovalFlag removalFlag = this.removalFlags[i];
				if (removalFlag == null || !removalFlag.IsRemoved())
				{
					// Example: with two active series and no shared x, each record yields two
					// AddPoint calls, each evaluating its own x and y; bubble size is evaluated
					// only for bubble series and is passed as null otherwise.
					object obj2 = (this.sharedXValue != null) ? obj : definition.GetXValue().Object();
					object obj3 = definition.GetYValue().Object();
					object obj4 = definition.IsBubble() ? definition.GetBubbleSize().Object() : null;
					// A series without a point-color expression sends Color.Empty.
					Color color = (definition.GetPointColor() != null) ? definition.GetPointColor().GetColor() : Color.Empty;
					serializer.AddPoint(i, obj2, obj3, obj4, color);
				}
			}
		}
	}

	private void ApplySeriesColors(ISerializer serializer)
	{
		for (int i = 0; i < this.series.Length; i++)
		{
			ChartSeriesBuilder.SeriesDefinition definition = this.series[i];
			if (definition != null)
			{
				// Series without a series-color expression get no SetSeriesColor call.
				if (definition.GetSeriesColor() != null)
				{
					Color color = definition.GetSeriesColor().GetColor();
					serializer.SetSeriesColor(i, color);
				}
			}
		}
	}

	private void RemoveFlaggedSeries(ISerializer serializer)
	{
		// Walks from the highest index down so that removing a series cannot shift the index of a
		// lower one still waiting to be removed; with flags on series 1 and 3, series 3 goes
		// first, then 1.
		for (int i = this.removalFlags.Length - 1; i >= 0; i--)
		{
			ChartSeriesBuilder.RemovalFlag removalFlag = this.removalFlags[i];
			if (removalFlag != null)
			{
				if (removalFlag.IsRemoved())
				{
					serializer.RemoveSeries(i);
				}
			}
		}
	}

	private SeriesFlags[] GetSeriesFlags()
	{
		// Computed on the first call and cached; expressions registered after that do not change
		// the returned array.
		if (this.seriesFlags == null)
		{
			SeriesFlags flags = SeriesFlags.None;
			if (this.sharedXValue != null)
			{
				flags |= SeriesFlags.SharedXValues;
				flags |= ChartSeriesBuilder.GetValueFlags(this.sharedXValue);
			}
			// Slots without a definition keep the array's default value. With a shared x, every
			// defined series gets SharedXValues plus the text or numeric flag of the shared
			// expression; without one, each series takes the flag of its own x-value expression.
			this.seriesFlags = new SeriesFlags[this.series.Length];
			for (int i = 0; i < this.seriesFlags.Length; i++)
			{
				ChartSeriesBuilder.SeriesDefinition definition = this.series[i];
				if (definition != null)
				{
					SeriesFlags flags2 = flags;
					if (this.sharedXValue == null)
					{
						flags2 |= ChartSeriesBuilder.GetValueFlags(definition.GetXValue());
					}
					this.seriesFlags[i] = flags2;
				}
			}
		}
		return this.seriesFlags;
	}

	private static SeriesFlags GetValueFlags(IObjectHolder expression)
	{
		if (!ChartSeriesBuilder.IsNumeric(expression))
		{
			return SeriesFlags.TextValues;
		}
		return SeriesFlags.NumericValues;
	}

	private static bool IsNumeric(IObjectHolder expression)
	{
		// Any declared type other than string counts as numeric, so a Boolean expression, for
		// example, passes this check.
		return expression.GetValueType() != typeof(string);
	}

	/// <summary>
	/// Checks each defined series in index order and throws on the first broken rule; if no slot
	/// has a definition at all, the final exception is thrown instead.
	/// </summary>
	internal void ValidateSeries()
	{
		bool flag = false;
		foreach (ChartSeriesBuilder.SeriesDefinition definition in this.series)
		{
			if (definition != null)
			{
				flag = true;
				if (this.sharedXValue != null && definition.GetXValue() != null)
				{
					throw this.CreateException("An x-value expression defined for the whole chart can not be redefined for an individual series.");
				}
				if (this.sharedXValue == null && definition.GetXValue() == null)
				{
					throw this.CreateException("An x-value expression is not defined for a series.");
				}
				if (definition.GetYValue() == null)
				{
					throw this.CreateException("An y-value expression is not defined for a series.");
				}
				if (definition.IsBubble() && definition.GetBubbleSize() == null)
				{
					throw this.CreateException("A bubble-size expression is not defined for a bubble series.");
				}
				if (!definition.IsBubble() && definition.GetBubbleSize() != null)
				{
					throw this.CreateException("A bubble-size expression can not be defined for a non-bubble series.");
				}
				// The x-value checked is the shared one when present, otherwise the series' own.
				if (definition.IsScatter() && !ChartSeriesBuilder.IsNumeric((this.sharedXValue != null) ? this.sharedXValue : definition.GetXValue()))
				{
					throw this.CreateException("An x-value expression for a scatter series must return a numeric value.");
				}
			}
		}
		if (!flag)
		{
			throw this.CreateException("Found no series with values calculated from expressions.");
		}
	}

	internal void SetXValueExpression(int index, IObjectHolder expression)
	{
		// The definition is created before the check, so a rejected call still leaves a definition
		// in this slot for ValidateSeries to inspect; the same holds for the other expression
		// setters.
		ChartSeriesBuilder.SeriesDefinition definition = this.GetOrCreateSeries(index);
		if (definition.GetXValue() != null)
		{
			throw this.CreateException("An x-value expression cannot be defined multiple times for a single series.");
		}
		definition.SetXValue(expression);
	}

	internal void SetYValueExpression(int index, IObjectHolder expression)
	{
		ChartSeriesBuilder.SeriesDefinition definition = this.GetOrCreateSeries(index);
		if (definition.GetYValue() != null)
		{
			throw this.CreateException("An y-value expression cannot be defined multiple times for a single series.");
		}
		// Unlike x-values, y-values may not be text; bubble sizes follow the same rule.
		if (!ChartSeriesBuilder.IsNumeric(expression))
		{
			throw this.CreateException("An y-value expression must return a numeric value.");
		}
		definition.SetYValue(expression);
	}

	internal void SetBubbleSizeExpression(int index, IObjectHolder expression)
	{
		ChartSeriesBuilder.SeriesDefinition definition = this.GetOrCreateSeries(index);
		if (definition.GetBubbleSize() != null)
		{
			throw this.CreateException("A bubble-size expression cannot be defined multiple times for a single series.");
		}
		if (!ChartSeriesBuilder.IsNumeric(expression))
		{
			throw this.CreateException("A bubble-size expression must return a numeric value.");
		}
		definition.SetBubbleSize(expression);
	}

	internal void SetSeriesColorExpression(int index, IObjectHolder expression)
	{
		ChartSeriesBuilder.SeriesDefinition definition = this.GetOrCreateSeries(index);
		if (definition.GetSeriesColor() != null)
		{
			throw this.CreateException("The series color expression cannot be defined multiple times for a single series.");
		}
		// Color expressions are wrapped in a SelectorContext, whose GetColor is read during
		// Resolve.
		definition.SetSeriesColor(new SelectorContext(expression));
	}

	internal void SetPointColorExpression(int index, IObjectHolder expression)
	{
		ChartSeriesBuilder.SeriesDefinition definition = this.GetOrCreateSeries(index);
		if (definition.GetPointColor() != null)
		{
			throw this.CreateException("The point color expression cannot be defined multiple times for a single series.");
		}
		definition.SetPointColor(new SelectorContext(expression));
	}

	/// <summary>
	/// The bubble and scatter setters have no once-only check, unlike the expression setters.
	/// </summary>
	internal void SetBubbleSeries(int index, bool value)
	{
		this.GetOrCreateSeries(index).SetBubble(value);
	}

	internal void SetScatterSeries(int index, bool value)
	{
		this.GetOrCreateSeries(index).SetScatter(value);
	}

	private ChartSeriesBuilder.SeriesDefinition GetOrCreateSeries(int index)
	{
		ChartSeriesBuilder.SeriesDefinition definition = this.series[index];
		if (definition == null)
		{
			definition = new ChartSeriesBuilder.SeriesDefinition();
			this.series[index] = definition;
		}
		return definition;
	}

	internal void SetSharedXValueExpression(IObjectHolder expression)
	{
		if (this.sharedXValue != null)
		{
			throw this.CreateException("A shared x-value expression cannot be defined multiple times for a single chart.");
		}
		this.sharedXValue = expression;
	}

	/// <summary>
	/// No series definition is created here, so a flag can exist for a slot that ValidateSeries
	/// skips; HasRemainingSeries and RemoveFlaggedSeries still act on it.
	/// </summary>
	internal void SetRemovalFlagExpression(int index, IObjectHolder expression)
	{
		if (this.removalFlags[index] != null)
		{
			throw this.CreateException("A removal flag expression cannot be defined multiple times for a single series.");
		}
		if (expression.GetValueType() != typeof(bool))
		{
			throw this.CreateException("A removal flag expression must return a Boolean value.");
		}
		this.removalFlags[index] = new ChartSeriesBuilder.RemovalFlag(expression);
	}

	private ChartTemplateException CreateException(string message)
	{
		// Example: for a chart named Sales the message begins "A template for chart 'Sales' is not
		// well-formed." followed by the specific rule.
		return new ChartTemplateException(string.Format("A template for chart '{0}' is not well-formed. {1}", this.chartName, message));
	}

	/// <summary>
	/// Exposes the same enumerator that Resolve walks.
	/// </summary>
	internal IRecordMapper GetDataSource()
	{
		return this.dataSource;
	}

	private readonly IndexedCollectionEnumerator dataSource;

	private readonly string chartName;

	/// <summary>
	/// Indexed by series index; every loop that reads it skips null slots.
	/// </summary>
	private readonly ChartSeriesBuilder.SeriesDefinition[] series;

	/// <summary>
	/// Same indexing as series; a null entry means that series is never removed.
	/// </summary>
	private readonly ChartSeriesBuilder.RemovalFlag[] removalFlags;

	/// <summary>
	/// When set, it replaces the per-series x-values, and ValidateSeries rejects a series that also
	/// defines its own.
	/// </summary>
	private IObjectHolder sharedXValue;

	/// <summary>
	/// Lazy cache filled by GetSeriesFlags.
	/// </summary>
	private SeriesFlags[] seriesFlags;

	private sealed partial class RemovalFlag
	{
		/// <summary>
		/// The expression was already checked by SetRemovalFlagExpression to declare a Boolean
		/// type.
		/// </summary>
		internal RemovalFlag(IObjectHolder expression)
		{
			this.expression = expression;
		}

		private readonly IObjectHolder expression;

		private bool value;
	}

	private sealed partial class SeriesDefinition
	{
		private IObjectHolder xValue;

		private IObjectHolder yValue;

		private IObjectHolder bubbleSize;

		private SelectorContext pointColor;

		private SelectorContext seriesColor;

		/// <summary>
		/// ValidateSeries requires a bubble-size expression for bubble series and forbids one
		/// otherwise; scatter series need a numeric x-value.
		/// </summary>
		private bool isBubble;

		private bool isScatter;
	}
}
