/*
 * Extends RenderOptions3 with an integer limit, exposed through GetMaxDepth and SetMaxDepth, and a
 * set of excluded ContentItem2 entries. The limit defaults to 5 and accepts -1 as its lowest
 * value. CreateFrom and Clone4 build a fresh instance from the source's targets and templates.
 * CopyFrom then copies base state and, when the source is also an ExtractionOptions, both extra
 * fields. The set is copied on every get, set and copy, so no two instances or callers share it.
 */
using System.Collections.Generic;

internal sealed class ExtractionOptions : RenderOptions3
{
	private int mCellSpacing = 5;

	private HashSet<ContentItem2> mCellMarginStyles = new HashSet<ContentItem2>();

	public ExtractionOptions(ISet<PackageSource> contextualStyles, IAcceptor2<ContentItem2> marginStyles) : this(contextualStyles, marginStyles, null)
	{
	}

	public ExtractionOptions(ISet<PackageSource> contextualStyles, IAcceptor2<ContentItem2> marginStyles, IAcceptor2<DocumentSecurity> rowStyles) : base(contextualStyles)
	{
		base.SetPdeTemplate(marginStyles);
		base.SetPdeTemplate(rowStyles);
	}

	public static ExtractionOptions CreateFrom(RenderOptions3 tableStyle)
	{
		ExtractionOptions result = new ExtractionOptions(tableStyle.GetTargets(), tableStyle.GetSagTemplate(), tableStyle.GetPdeTemplate());
		result.CopyFrom(tableStyle);
		return result;
	}

	public int GetMaxDepth()
	{
		return this.mCellSpacing;
	}

	public void SetMaxDepth(int value)
	{
		// A value of -1 is accepted. A value of -2 or lower throws OptionValueException before the
		// field changes.
		bool flag = value < -1;
		if (flag)
		{
			throw new OptionValueException(StringTable2.Lookup(-2077799787));
		}
		this.mCellSpacing = value;
	}

	public ISet<ContentItem2> GetExcludedNodes()
	{
		return new HashSet<ContentItem2>(this.mCellMarginStyles);
	}

	public void SetExcludedNodes(ISet<ContentItem2> value)
	{
		// A null argument stores a new empty set rather than null, so GetExcludedNodes and
		// CopyFrom can always copy the field.
		bool flag = value == null;
		if (flag)
		{
			this.mCellMarginStyles = new HashSet<ContentItem2>();
			return;
		}
		this.mCellMarginStyles = new HashSet<ContentItem2>(value);
	}

	protected override void CopyFrom(RenderOptions3 source)
	{
		base.CopyFrom(source);
		// A source that is only a RenderOptions3 fills base state alone; the limit and the
		// excluded set keep their current values.
		ExtractionOptions options = source as ExtractionOptions;
		bool flag = options != null;
		if (flag)
		{
			this.mCellSpacing = options.mCellSpacing;
			this.mCellMarginStyles = new HashSet<ContentItem2>(options.mCellMarginStyles);
		}
	}

	public override object Clone4()
	{
		ExtractionOptions options = new ExtractionOptions(this.GetTargets(), this.GetSagTemplate(), this.GetPdeTemplate());
		options.CopyFrom(this);
		return options;
	}

	public override string ToString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable2.Lookup(-2077799724));
		stringBuilder.AppendLine();
		stringBuilder.Append(base.ToString());
		stringBuilder.Append(StringTable2.Lookup(-2077799690));
		stringBuilder.Append(this.GetMaxDepth());
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(StringTable2.Lookup(-2076913842));
		return stringBuilder.ToString();
	}
}
