/*
 * Collects query parts through setters and assembles them into an ItemList2 with Build or into a
 * ConfigSource2 with BuildLegacy. The primary part is either a single QuotaRule or a pair of
 * DateValues; setting the QuotaRule clears the pair, and Build wraps a pair in a new QuotaRule.
 * Build rejects a set body, while BuildLegacy requires one.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using System;
internal sealed class QueryBuilder2
{
	internal IntegerValue header;

	internal Binding body;

	internal ExpressionNode schema;

	internal QuotaRule primary;

	internal DateValue primaryPair;

	internal DateValue secondaryPair;

	internal ExpressionNode fallback;

	internal ExpressionItem options;

	internal Annotation2 settings;

	private bool settingsInverted;

	private CategoryFilter filter;

	private CategoryFilter order;

	private static readonly ExplicitTag tag = new ExplicitTag(0, IntegerValue.dbxc);

	public QueryBuilder2()
	{
	}

	public void SetHeader(IntegerValue value)
	{
		header = value;
	}

	public void SetBody(Binding value)
	{
		body = value;
	}

	public void SetSchema(ExpressionNode value)
	{
		schema = value;
	}

	public void SetPrimary(QuotaRule value)
	{
		// Setting a QuotaRule discards both DateValues set earlier.
		primary = value;
		primaryPair = null;
		secondaryPair = null;
	}

	public void SetPrimaryPair(DateValue value)
	{
		// Each pair setter clears primary but keeps the other pair value, so both pair setters are
		// needed to replace a QuotaRule with a complete pair.
		primary = null;
		primaryPair = value;
	}

	public void SetPrimaryFromRya(rya value)
	{
		SetPrimaryPair(new DateValue(value));
	}

	public void SetSecondaryPair(DateValue value)
	{
		primary = null;
		secondaryPair = value;
	}

	public void SetSecondaryFromRya(rya value)
	{
		SetSecondaryPair(new DateValue(value));
	}

	public void SetFallback(ExpressionNode value)
	{
		fallback = value;
	}

	public void SetFilter(CategoryFilter value)
	{
		filter = value;
	}

	public void SetOrder(CategoryFilter value)
	{
		order = value;
	}

	public void SetOptions(ExpressionItem value)
	{
		options = value;
	}

	public void SetSettings(Annotation2 value)
	{
		settings = value;
		// settingsInverted only ever turns on. A later call with null, or with settings lacking an
		// inverted dtvu key, replaces settings but leaves the flag true.
		if (value != null)
		{
			CacheKey key = value.dtxc(Annotation2.dtvu);
			if (key != null && key.IsInverted())
			{
				settingsInverted = true;
			}
		}
	}

	public ValueList2 Build()
	{
		if (body != null)
		{
			throw new InvalidOperationException(StringTable.cgza(1246085662));
		}
		// The required parts are header, schema, options, either primary or both pairs, and
		// fallback unless the settings were inverted. A missing fallback is replaced with
		// ExpressionNode.apbw of an empty ItemList2.
		if (header == null || schema == null || (primary == null && (primaryPair == null || secondaryPair == null)) || (fallback == null && !settingsInverted) || options == null)
		{
			throw new InvalidOperationException(StringTable.cgza(1246085593));
		}
		// There are nine items in a fixed order: the static tag, the five core parts, then filter,
		// order and settings, each passed with a flag and a number from 1 to 3.
		ItemList items = new ItemList(9);
		items.acer(tag);
		items.acer(header);
		items.acer(schema);
		items.acer(primary ?? new QuotaRule(primaryPair, secondaryPair));
		items.acer(fallback ?? ExpressionNode.apbw(ItemList2.Empty));
		items.acer(options);
		items.acer(false, 1, filter);
		items.acer(false, 2, order);
		items.acer(true, 3, settings);
		return new ItemList2(items);
	}

	public ConfigSource2 BuildLegacy()
	{
		// BuildLegacy applies the same checks as Build, plus a required non-null body.
		if (header == null || body == null || schema == null || (primary == null && (primaryPair == null || secondaryPair == null)) || (fallback == null && !settingsInverted) || options == null)
		{
			throw new InvalidOperationException(StringTable.cgza(1246085593));
		}
		return new ConfigSource2(IntegerValue.dbxc, header, body, schema, primary ?? new QuotaRule(primaryPair, secondaryPair), fallback ?? ExpressionNode.apbw(ItemList2.Empty), options, filter, order, settings);
	}
}
