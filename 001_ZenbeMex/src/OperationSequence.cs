/*
 * Wraps an ArgumentList and finds the operations whose first operand matches a key. Wrap returns
 * null for null, returns an existing instance as is, uses the first item of an ElementItem as the
 * list, and passes any other object to ArgumentList.GetInstance; WrapNode and WrapNodeCopy build
 * from a SourceStream. FindMatching wraps each list item with OperationWrapper and collects those
 * whose first operand IsSameAs the key, in list order. The static fields expose ResourceKey2
 * values from other tables under local names.
 */
using ZenbeMex.Layout;

using System;
using System.Collections.Generic;

internal sealed class OperationSequence : NodeBase2
{
	private readonly ArgumentList items;

	/// <param name="val">The sequence to parse, must not be null</param>
	public OperationSequence(ArgumentList val)
	{
		items = val ?? throw new ArgumentNullException("val");
	}

	public static readonly ResourceKey2 FontNameKey = Algorithms.FontName;

	public static readonly ResourceKey2 FontSizeKey = Algorithms.FontSize;

	public static readonly ResourceKey2 FontColorKey = Algorithms.FontColor;

	public static readonly ResourceKey2 ShadingKey = CipherSuites.Shading;

	public static readonly ResourceKey2 BorderKey = CipherSuites.Border;

	public static readonly ResourceKey2 SpacingKey = CipherSuites.Spacing;

	public static readonly ResourceKey2 IndentKey = PropertyKeys.Security;

	public static readonly ResourceKey2 TabKey = PropertyKeys.StatisticsWords;

	public static readonly ResourceKey2 KeepTogetherKey = BoolKinds.KeepTogether;

	public static readonly ResourceKey2 ShadowKey = Algorithms.Shadow;

	public static readonly ResourceKey2 OutlineKey = Algorithms.Outline;

	public static OperationSequence Wrap(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is OperationSequence)
		{
			return (OperationSequence)obj;
		}
		if (obj is ElementItem)
		{
			// Only the first item of the ElementItem is used, cast to ArgumentList.
			return new OperationSequence((ArgumentList) ((ElementItem)obj).GetItems()[0]);
		}
		return new OperationSequence(ArgumentList.GetInstance(obj));
	}

	public static OperationSequence WrapNode(SourceStream obj, bool explicitly)
	{
		return new OperationSequence(ArgumentList.GetInstance(obj, explicitly));
	}

	public static OperationSequence WrapNodeCopy(SourceStream obj, bool isExplicit)
	{
		return new OperationSequence(ArgumentList.GetInstanceCopy(obj, isExplicit));
	}

	public System.Collections.Generic.IList<OperationWrapper> FindMatching(ResourceKey2 policyIdentifier)
	{
		// The returned list is new on each call and empty when nothing matches.
		System.Collections.Generic.List<OperationWrapper> list = new System.Collections.Generic.List<OperationWrapper>();
		this.FindMatching(policyIdentifier, list);
		return list;
	}

	private void FindMatching(ResourceKey2 policyIdentifier, System.Collections.Generic.List<OperationWrapper> signatures)
	{
		foreach (NodeBase2 item in items)
		{
			OperationWrapper val = OperationWrapper.Wrap(item);
			if (val.GetFirstOperand().IsSameAs((AsnObject)policyIdentifier))
			{
				signatures.Add(val);
			}
		}
	}

	public override AsnObject GetRootContext()
	{
		// The root context is the wrapped list itself.
		return items;
	}
}
