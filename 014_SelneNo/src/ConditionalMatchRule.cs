/*
 * Adds per-node attribute conditions on top of the ContainsFilter result. Conditions are found
 * either by node name or by a (title, prefix) pair. GetItemIndex first takes the base result and
 * continues only when it is 1. It then finds the node's condition list and checks each attribute
 * key, with an optional case-insensitive value prefix. The match mode decides how the conditions
 * combine: Any returns 1 on the first satisfied condition, and All returns 3 on the first
 * unsatisfied one.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

internal sealed class ConditionalMatchRule : ContainsFilter
{
	private readonly MatchMode mode;
	/// <summary>
	/// Conditions keyed by node name; each condition pairs an attribute key with an expected value
	/// prefix. Each constructor sets exactly one of the two maps and leaves the other null.
	/// </summary>
	private readonly System.Collections.Generic.IDictionary<string, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>> conditionsByName;
	/// <summary>
	/// Conditions keyed by a (title, prefix) pair, matched against the node's GetTitle and
	/// GetPrefix.
	/// </summary>
	private readonly System.Collections.Generic.IDictionary<System.Collections.Generic.KeyValuePair<string, string>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>> conditionsByQualifiedName;

	public ConditionalMatchRule(System.Collections.Generic.IDictionary<string, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>> conditions, MatchMode mode, string text) : base(conditions.Keys, text)
	{
		this.conditionsByQualifiedName = null;
		// Copies the map entries, so later changes to the caller's dictionary do not affect this
		// rule; the condition sequences themselves are shared.
		this.conditionsByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>>(conditions);
		this.mode = mode;
	}

	public ConditionalMatchRule(System.Collections.Generic.IDictionary<System.Collections.Generic.KeyValuePair<string, string>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>> conditions, MatchMode mode, string text) : base(conditions.Keys, text)
	{
		this.conditionsByName = null;
		this.conditionsByQualifiedName = new System.Collections.Generic.Dictionary<System.Collections.Generic.KeyValuePair<string, string>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>>(conditions);
		this.mode = mode;
	}

	public ConditionalMatchRule(string name, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> conditions, MatchMode mode, string text) : base(name, text)
	{
		this.conditionsByQualifiedName = null;
		this.conditionsByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>>();
		this.conditionsByName.Add(name, conditions);
		this.mode = mode;
	}

	public ConditionalMatchRule(string title, string prefix, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> conditions, MatchMode mode, string text) : base(title, prefix, text)
	{
		this.conditionsByName = null;
		this.conditionsByQualifiedName = new System.Collections.Generic.Dictionary<System.Collections.Generic.KeyValuePair<string, string>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>>();
		this.conditionsByQualifiedName.Add(new System.Collections.Generic.KeyValuePair<string, string>(title, prefix), conditions);
		this.mode = mode;
	}

	public override short GetItemIndex(IConfigNode node)
	{
		// Any base result other than 1 is returned as is; only 1 goes on to the condition checks.
		short result = base.GetItemIndex(node);
		if (result != 1)
		{
			return result;
		}
		System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> enumerable = null;
		if (this.conditionsByName != null && this.conditionsByName.ContainsKey(node.GetName()))
		{
			enumerable = this.conditionsByName[node.GetName()];
		}
		else
		{
			if (this.conditionsByQualifiedName != null)
			{
				System.Collections.Generic.KeyValuePair<string, string> key = new System.Collections.Generic.KeyValuePair<string, string>(node.GetTitle(), node.GetPrefix());
				if (this.conditionsByQualifiedName.ContainsKey(key))
				{
					enumerable = this.conditionsByQualifiedName[key];
				}
			}
		}
		// A node with no condition entry keeps the base result of 1.
		if (enumerable == null)
		{
			return 1;
		}
		// Each condition is checked in order. For example, with mode All and conditions
		// [("type","text")], a node whose type is "TextArea" passes and gets 1, while "checkbox"
		// gets 3.
		foreach (System.Collections.Generic.KeyValuePair<string, string> condition in enumerable)
		{
			if (node.GetAttributes().rdq(condition.Key))
			{
				// A null or empty expected value means the key only has to pass the rdq check.
				if (!string.IsNullOrEmpty(condition.Value))
				{
					string value = node.GetAttributes().GetValue(condition.Key).pzb();
					// Ordinal prefix match that ignores case: an expected value of "text" accepts
					// "TextArea" but not "mytext".
					if (value != null && value.StartsWith(condition.Value, System.StringComparison.OrdinalIgnoreCase))
					{
						if (this.mode == MatchMode.Any)
						{
							return 1;
						}
						continue;
					}
					if (this.mode == MatchMode.All)
					{
						return 3;
					}
					continue;
				}
				if (this.mode == MatchMode.Any)
				{
					return 1;
				}
				continue;
			}
			// A key that fails the rdq check ends an All rule with 3; under Any the loop simply
			// moves to the next condition.
			if (this.mode == MatchMode.All)
			{
				return 3;
			}
		}
		// This is reached when no condition decided the result: under All every condition passed,
		// giving 1; under Any none passed, giving 3. An empty condition list therefore yields 1
		// for All and 3 for Any.
		if (this.mode != MatchMode.All)
		{
			return 3;
		}
		return 1;
	}
}
