/*
 * Fluent builder that collects optional query filters and a sort order in fields and combines them
 * into one QueryCriteria on Build. Each setter stores its argument, replacing any earlier value,
 * and returns the same builder, so calls can be chained in any order. Fields that are never set
 * keep their default value. Build can be called more than once and each call uses the current
 * values.
 */
using System;

internal sealed class QueryBuilder3
{
	private IntegerValue idValue;

	private IntegerValue idFilter;

	private Binding statusFilter;

	private ExpressionNode userFilter;

	private DateRangeFilter dateRange;

	private ExpressionNode updatedByFilter;

	private ExpressionItem tagFilter;

	private CategoryFilter priorityFilter;

	private CategoryFilter categoryFilter;

	private Annotation2 sortOrder;

	public QueryBuilder3 SetIdValue(int value)
	{
		idValue = new IntegerValue(value);
		return this;
	}

	public QueryBuilder3 SetIdFilter(IntegerValue value)
	{
		idFilter = value;
		return this;
	}

	public QueryBuilder3 SetStatusFilter(Binding value)
	{
		statusFilter = value;
		return this;
	}

	public QueryBuilder3 SetUserFilter(ExpressionNode value)
	{
		userFilter = value;
		return this;
	}

	public QueryBuilder3 SetDateRange(DateRangeFilter value)
	{
		dateRange = value;
		return this;
	}

	/// <summary>
	/// Each bound is converted separately, so either side can stay open: a null DateTime? becomes a
	/// null DateValue.
	/// </summary>
	public QueryBuilder3 SetDateBounds(DateTime? from, DateTime? to)
	{
		return SetDateRange(new DateRangeFilter(ToDateValue(from), ToDateValue(to)));
	}

	public QueryBuilder3 SetUpdatedByFilter(ExpressionNode value)
	{
		updatedByFilter = value;
		return this;
	}

	/// <summary>
	/// Forwards to StoreTagFilter; both methods write the same field.
	/// </summary>
	public QueryBuilder3 SetTagFilter(ExpressionItem value)
	{
		return StoreTagFilter(value);
	}

	public QueryBuilder3 StoreTagFilter(ExpressionItem value)
	{
		tagFilter = value;
		return this;
	}

	public QueryBuilder3 SetPriorityFilter(CategoryFilter value)
	{
		priorityFilter = value;
		return this;
	}

	public QueryBuilder3 SetCategoryFilter(CategoryFilter value)
	{
		categoryFilter = value;
		return this;
	}

	public QueryBuilder3 SetSortOrder(Annotation2 value)
	{
		sortOrder = value;
		return this;
	}

	public QueryCriteria Build()
	{
		// Arguments must follow the order of the QueryCriteria constructor's parameters.
		return new QueryCriteria(idValue, idFilter, statusFilter, userFilter, dateRange, updatedByFilter, tagFilter, priorityFilter, categoryFilter, sortOrder);
	}

	private static DateValue ToDateValue(DateTime? value)
	{
		if (value.HasValue)
		{
			return new DateValue(value.Value);
		}
		return null;
	}
}
