/*
 * Holds two unrelated pieces of a query layer. QueryExpression keeps two required encodable
 * elements and an optional third: it can be built directly, or parsed from a sequence through
 * FromObject, and GetContent writes it back as a DER sequence. GroupByTranslator is a stateless
 * mapper shared through one static instance. It turns a one-argument GroupBy call on an enumerable
 * node into a GroupedQuery, and a Key member access on a Grouping node into a KeyQuery. It also
 * converts between the GroupingRecord and Grouping value types, handing Grouping values to
 * TypeRegistry3 through the selector held in their SelectorPair.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class QueryExpression : AsnEncodable
{
	private readonly OctetStringWrapper source;
	private readonly PackedRecordReader keySelector;
	private readonly PageCollection2 resultSelector;

	/// <summary>
	/// Elements 0 and 1 are always read, and element 2 only when the count exceeds two, so a
	/// two-element sequence leaves resultSelector null.
	/// </summary>
	private QueryExpression(EncodableSequence sequence)
	{
		source = OctetStringWrapper.FromObject(sequence[0]);
		keySelector = PackedRecordReader.Wrap(sequence[1]);
		if (sequence.GetCount() > 2)
		{
			resultSelector = PageCollection2.FromObject(sequence[2]);
		}
	}

	public QueryExpression(OctetStringWrapper source, PackedRecordReader keySelector, PageCollection2 resultSelector)
	{
		this.source = source;
		this.keySelector = keySelector;
		this.resultSelector = resultSelector;
	}

	/// <summary>
	/// An existing instance is returned unchanged and null stays null; anything else is parsed as
	/// an EncodableSequence.
	/// </summary>
	public static QueryExpression FromObject(object obj)
	{
		if (obj is QueryExpression)
		{
			return (QueryExpression)obj;
		}
		if (obj == null)
		{
			return null;
		}
		return new QueryExpression(EncodableSequence.FromObject(obj));
	}

	public OctetStringWrapper GetSource()
	{
		return source;
	}

	public PackedRecordReader GetKeySelector()
	{
		return keySelector;
	}

	public PageCollection2 GetResultSelector()
	{
		return resultSelector;
	}

	/// <summary>
	/// The two required elements always go in. resultSelector is added separately through
	/// AddRangeNonNull, which mirrors the optional third element read by the private constructor.
	/// </summary>
	public override PdfObject GetContent()
	{
		ItemList items = new ItemList(new AsnEncodable[2]
		{
			source,
			keySelector
		});
		items.AddRangeNonNull(new AsnEncodable[1] { resultSelector });
		return new DerSequence(items);
	}
}

internal sealed partial class GroupByTranslator : IRecordMapper
{
	private static readonly string groupByMethodName = TextHelper.Identity("GroupBy");

	private static readonly string keyPropertyName = TextHelper.Identity("Key");

	/// <summary>
	/// The class has only static fields, so one shared instance carries no per-call state.
	/// </summary>
	internal static readonly IRecordMapper Instance = new GroupByTranslator();

	IObjectHolder IRecordMapper.MapWithArray(IObjectHolder target, string methodName, IObjectHolder[] arguments, IPropertyContainer container)
	{
		ResolvableNode wrapped = EnumerableWrapper2.Wrap((ResolvableNode)target, container);
		return TranslateGroupBy(wrapped, methodName, (ResolvableNode[])arguments);
	}

	/// <summary>
	/// Each check returns null on failure: a value type not assignable to IEnumerable, an argument
	/// count other than one, a different name, or no field from GetSingleArgField. For example, a
	/// call with a key and an element selector has two arguments and yields null.
	/// </summary>
	private static IObjectHolder TranslateGroupBy(ResolvableNode source, string methodName, ResolvableNode[] arguments)
	{
		if (!typeof(IEnumerable).IsAssignableFrom(source.GetValueType()))
		{
			return null;
		}
		if (arguments.Length != 1)
		{
			return null;
		}
		if (!string.Equals(methodName, groupByMethodName))
		{
			return null;
		}
		ResultBundle selector = FieldAccessors.GetSingleArgField(arguments[0]);
		if (selector == null)
		{
			return null;
		}
		// The pair stores the selector's Source() as its keySelector and the grouped node as its
		// source.
		SelectorPair pair = new SelectorPair(selector.Source(), source);
		return new GroupedQuery(source, selector, pair);
	}

	IObjectHolder IRecordMapper.MapWithContainer(IObjectHolder target, string memberName, IPropertyContainer container)
	{
		return TranslateKey((ResolvableNode)target, memberName);
	}

	/// <summary>
	/// The type check is exact, so only nodes whose value type is Grouping get a KeyQuery.
	/// </summary>
	private static IObjectHolder TranslateKey(ResolvableNode source, string memberName)
	{
		if (source.GetValueType() != typeof(Grouping))
		{
			return null;
		}
		if (!string.Equals(memberName, keyPropertyName))
		{
			return null;
		}
		return new KeyQuery(source);
	}

	/// <summary>
	/// GroupingRecord becomes Grouping with the same constant value. A Grouping value must hold a
	/// SelectorPair, or the cast throws InvalidCastException.
	/// </summary>
	ExpressionTarget IRecordMapper.MapRecord(ExpressionTarget target, IPropertyContainer container)
	{
		if (target.GetValueType() == typeof(GroupingRecord))
		{
			return TypedValueFactory.Create(typeof(Grouping), target.GetConstantValue());
		}
		if (target.GetValueType() == typeof(Grouping))
		{
			return TypeRegistry3.MapForward(((SelectorPair)target.GetConstantValue()).GetSelector(), container);
		}
		return null;
	}

	/// <summary>
	/// Reverses the first branch of MapRecord, keeping the constant value.
	/// </summary>
	ExpressionTarget IRecordMapper.UnmapRecord(ExpressionTarget target, IPropertyContainer container)
	{
		if (target.GetValueType() == typeof(Grouping))
		{
			return TypedValueFactory.Create(typeof(GroupingRecord), target.GetConstantValue());
		}
		return null;
	}

	/// <summary>
	/// GroupingRecord passes through unchanged, while Grouping maps backward through the pair's
	/// selector.
	/// </summary>
	ExpressionTarget IRecordMapper.MapRecordSecondary(ExpressionTarget target, IPropertyContainer container)
	{
		if (target.GetValueType() == typeof(GroupingRecord))
		{
			return target;
		}
		if (target.GetValueType() == typeof(Grouping))
		{
			return TypeRegistry3.MapBackward(((SelectorPair)target.GetConstantValue()).GetSelector(), container);
		}
		return null;
	}

	private sealed partial class GroupedQuery : IObjectHolder, ExpressionTarget
	{
		private readonly ResolvableNode source;
		private readonly ResultBundle keySelector;
		private readonly SelectorPair selectorPair;

		internal GroupedQuery(ResolvableNode source, ResultBundle keySelector, SelectorPair selectorPair)
		{
			this.source = source;
			this.keySelector = keySelector;
			this.selectorPair = selectorPair;
		}
	}

	private sealed partial class KeyQuery : IObjectHolder, ExpressionTarget
	{
		private readonly ResolvableNode source;

		internal KeyQuery(ResolvableNode source)
		{
			this.source = source;
		}
	}

	private sealed partial class SelectorPair
	{
		private readonly TypeMapping keySelector;
		private readonly TypeMapping source;

		internal SelectorPair(TypeMapping keySelector, TypeMapping source)
		{
			this.keySelector = keySelector;
			this.source = source;
		}
	}

	private sealed partial class Grouping : IEnumerable
	{
		/// <summary>
		/// Both fields are hidden from the debugger view of a grouping.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly object key;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IEnumerable elements;

		internal Grouping(object key, IEnumerable elements)
		{
			this.key = key;
			this.elements = elements;
		}
	}
}
