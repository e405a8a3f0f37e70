/*
 * Holds either an integer selector or a list of NodeSelector handles, and builds an ItemList2 from
 * them. The integer constructors reject null. The NodeSelector constructors set the selector to
 * Nothing and keep the handles as items. GetDataHandle emits the selector alone, or the selector
 * followed by the items. Wrap returns null for null, reuses an existing wrapper, and otherwise
 * builds one from ValueList2.GetInstance.
 */
using System;

internal sealed class SelectorWrapper : DocumentHandleBase
{
	private readonly IntegerValue selector;
	private readonly ValueList2 items;

	public SelectorWrapper(BigNumber2 value) : this(new IntegerValue(value))
	{
	}

	public SelectorWrapper(IntegerValue selector)
	{
		this.selector = selector ?? throw new ArgumentNullException(StringTable.GetString(1245998580));
	}

	/// <summary>
	/// A null selector becomes a null array, which leaves items null and the selector Nothing.
	/// </summary>
	public SelectorWrapper(NodeSelector selector) : this(selector != null ? new NodeSelector[] { selector } : null)
	{
	}

	public SelectorWrapper(NodeSelector[] selectors)
	{
		selector = Nothing;
		if (selectors != null)
		{
			DocumentHandleBase[] handles = selectors;
			items = new ItemList2(handles);
		}
	}

	public static readonly IntegerValue Everything = IntegerValue.AllValue;
	public static readonly IntegerValue Nothing = IntegerValue.NoneValue;

	public static SelectorWrapper Wrap(object obj)
	{
		if (obj == null)
			return null;

		SelectorWrapper wrapper = obj as SelectorWrapper;
		if (wrapper != null)
			return wrapper;

		return new SelectorWrapper(ValueList2.GetInstance(obj));
	}

	public static SelectorWrapper FromItem(ValueSource2 source, bool explicitTag)
	{
		return new SelectorWrapper(ValueList2.GetInstance(source, explicitTag));
	}

	public static SelectorWrapper FromSpec(ValueSource2 source, bool explicitTag)
	{
		return new SelectorWrapper(ValueList2.GetTagged(source, explicitTag));
	}

	public IntegerValue GetSelector()
	{
		return selector;
	}

	public override Asn1Object GetDataHandle()
	{
		// Items exist only when the wrapper was built from NodeSelector handles.
		if (items != null)
			return new ItemList2(selector, items);
		return new ItemList2(selector);
	}
}
