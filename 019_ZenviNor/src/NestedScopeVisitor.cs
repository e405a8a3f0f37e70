/*
 * Builds nested layer groups in a PsdImage2 using a stack of GroupLayer scopes. EnterScope raises
 * the depth and adds a group named from a resource prefix plus that depth. The group goes inside
 * the current top scope, or at the image's top level when the stack is empty. Clear pops one
 * scope.
 */
using System.Collections.Generic;

internal abstract partial class NestedScopeVisitor : IEntityList3
{
	private int depth;

	protected NestedScopeVisitor()
	{
		scopes = new Stack<GroupLayer>();
	}

	public GroupLayer CurrentScope()
	{
		if (scopes.Count > 0)
		{
			return scopes.Peek();
		}
		return null;
	}

	protected int GetDepth()
	{
		return depth;
	}

	protected void SetDepth(int value)
	{
		depth = value;
	}

	protected string BuildName()
	{
		string prefix = ResourceStrings2.GetString(-923663402);
		int current = GetDepth();
		return prefix + current.ToString();
	}

	public virtual void OnEnterElement(PsdImage2 image)
	{
	}

	public virtual void OnExitElement(PsdImage2 image)
	{
	}

	public GroupLayer EnterScope(PsdImage2 image)
	{
		int current = GetDepth();
		SetDepth(current + 1);
		GroupLayer scope;
		if (scopes.Count > 0)
		{
			// New groups are appended after existing children. Clear leaves depth unchanged, so
			// later names keep counting up.
			scope = CurrentScope().InsertText(BuildName(), CurrentScope().GetChildren().Length);
		}
		else
		{
			scope = image.AddLayerGroup(BuildName(), image.GetChildren().Length, true);
		}
		scopes.Push(scope);
		return scope;
	}

	public void Clear()
	{
		scopes.Pop();
	}

	public virtual void Add(IHistoryEntry entry)
	{
	}

	public virtual void Remove(IHistoryEntry entry)
	{
	}
}
