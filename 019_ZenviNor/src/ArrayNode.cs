/*
 * Stores an ordered list of child nodes in a List<Node4> and carries out the node operations over
 * it: copying, comparing with another array node, writing the children in order, integer-keyed
 * indexing, finding a child and filling from content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

internal sealed class ArrayNode : JsonNode
{
	private readonly List<Node4> items = new List<Node4>();

	[System.Runtime.CompilerServices.SpecialName]
	protected override IList<Node4> __nd43c6414b65feea01c897f7b()
	{
		// Returns the list itself, not a copy, so any change made through it changes this node's
		// children.
		return items;
	}

	public ArrayNode()
	{
	}

	internal ArrayNode(ArrayNode source, DesignModeState state)
		: base(source, state)
	{
	}

	public ArrayNode(object content)
	{
		__n9eb54ca4a111363b43bf8d40(content);
	}

	public override NodeKind5 Type => NodeKind5.Array;

	internal override bool __nfac22674c46cb43593dae540(Node4 node)
	{
		// A node that is not an ArrayNode, including null, gives false without dlrh being called.
		if (!(node is ArrayNode other))
		{
			return false;
		}
		return dlrh(other);
	}

	internal override Node4 CopyNode(DesignModeState state = null)
	{
		return new ArrayNode(this, state);
	}

	public override void WriteTo(ConversionTarget target, params ConverterBase2[] converters)
	{
		// The children are written between the two target calls in list order, and each one gets
		// the same converters.
		target.__n4664a1ed7d7f13d1c078482c();
		for (int i = 0; i < items.Count; i++)
		{
			Node4 child = items[i];
			child.WriteTo(target, converters);
		}
		target.__n38171d0e11711432ef4971ef();
	}

	public override Node4 this[object key]
	{
		get
		{
			ArgumentGuard2.ThrowIfNull(key, ResourceStrings2.GetString(-923350111));
			// Only a boxed int is accepted, so a long or a string such as "1" throws
			// ArgumentException even when it would name a valid index.
			if (!(key is int num))
			{
				throw new ArgumentException(StringHelpers.Format(ResourceStrings2.GetString(-922957613), CultureInfo.InvariantCulture, Guard.FormatObject(key)));
			}
			return __n5b7c2dffa5506867817587fe(num);
		}
		set
		{
			ArgumentGuard2.ThrowIfNull(key, ResourceStrings2.GetString(-923350111));
			if (!(key is int index))
			{
				throw new ArgumentException(StringHelpers.Format(ResourceStrings2.GetString(-922957715), CultureInfo.InvariantCulture, Guard.FormatObject(key)));
			}
			__n4bd78dc3469e599728962098(index, value);
		}
	}

	internal override int __na62b7461366d1389bfed2485(Node4 node)
	{
		if (node == null)
		{
			return -1;
		}
		return ArrayHelpers.IndexOfReference(items, node);
	}

	internal override void PopulateFrom(object content, TransformOptions options)
	{
		// When dlrk(content) is false, only an ArrayNode is used and any other content leaves the
		// node unchanged. When it is true, content is cast to IEnumerable, and that cast throws if
		// content is not one.
		IEnumerable enumerable = ((!dlrk(content)) ? (content as ArrayNode) : ((IEnumerable)content));
		if (enumerable != null)
		{
			JsonNode.dlry(this, enumerable, options);
		}
	}

	internal override int GetChildCount()
	{
		return dlrw();
	}
}
