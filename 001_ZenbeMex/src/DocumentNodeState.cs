/*
 * Mutable state for one document node, with get/set pairs over its fields and a per-instance
 * cache; CloneNode copies it with an independent child list.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Settings;
using ZenbeMex.Layout;

internal sealed class DocumentNodeState : BaseEntity
{
	private string label;

	private global::OperandKind2 settings;

	private global::CompareOp layout;

	private global::EvalContext2 style;

	private string prefix;

	private List<global::ShallowCloneable> children;

	/// <summary>
	/// MemberwiseClone copies this reference, so a clone shares the same cache instance with its
	/// source.
	/// </summary>
	private readonly global::TableDataSet cache = new global::TableDataSet();

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal global::TableDataSet GetCache()
	{
		return cache;
	}

	internal global::OperandKind2 GetSettings()
	{
		return settings;
	}

	internal void SetSettings(global::OperandKind2 value)
	{
		settings = value;
	}

	internal global::CompareOp GetLayout()
	{
		return layout;
	}

	internal void SetLayout(global::CompareOp value)
	{
		layout = value;
	}

	internal global::EvalContext2 GetStyle()
	{
		return style;
	}

	internal void SetStyle(global::EvalContext2 value)
	{
		style = value;
	}

	internal string GetPrefix()
	{
		return prefix;
	}

	internal void SetPrefix(string value)
	{
		prefix = value;
	}

	internal List<global::ShallowCloneable> GetChildren()
	{
		return children;
	}

	internal void SetChildren(List<global::ShallowCloneable> value)
	{
		children = value;
	}

	internal DocumentNodeState CloneNode()
	{
		// Every field is copied by reference and only the child list is rebuilt. Children must be
		// set before this call, because GetChildren().Count is read without a null check.
		global::DocumentNodeState obj = (global::DocumentNodeState)MemberwiseClone();
		obj.SetChildren(new List<global::ShallowCloneable>(GetChildren().Count));
		foreach (global::ShallowCloneable item in GetChildren())
		{
			// Each item adds its own ShallowClone, so the clone's list holds new items.
			obj.GetChildren().Add(item.ShallowClone());
		}
		return obj;
	}
}
