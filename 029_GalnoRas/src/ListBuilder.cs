/*
 * Defines an element node that reports no content categories and refuses AddChild and AddSibling
 * by throwing InvalidOperationException. ValidateChild accepts a child only when its exact runtime
 * type is ChildElementContainer. CollectChildren gathers the existing children of that type in
 * enumeration order.
 */
using System;
using System.Collections.Generic;

internal sealed class ListBuilder : ElementNode2 {
	public override string TagName() {
		return StringTable.Lookup(678617240);
	}

	public override ContentCategory ContentCategories() {
		return ContentCategory.None;
	}

	protected internal override ContentCategory ChildCount() {
		return ContentCategory.None;
	}

	public override OptionalText2 ValidateChild<T>(T child) {
		if (Validation.IsNull(child)) {
			throw new ArgumentNullException(StringTable.Lookup(678617236));
		}
		// This is an exact type comparison, so a subclass of ChildElementContainer is rejected
		// with a message naming the child's tag.
		if (child.GetType() != typeof(ChildElementContainer)) {
			return new OptionalText2(string.Format(StringTable.Lookup(678617313), child.TagName()));
		}
		return OptionalText2.Null;
	}

	public override bool AllowsChildren() {
		return false;
	}

	public override ElementNode2 AddChild(string name) {
		throw new InvalidOperationException(StringTable.Lookup(678617115));
	}

	public override ElementNode2 AddSibling(string name) {
		throw new InvalidOperationException(StringTable.Lookup(678617115));
	}

	/// <summary>
	/// Copies the attributes into a fresh node; no children are copied here.
	/// </summary>
	protected internal override Node2 Clone() {
		ListBuilder listBuilder = new ListBuilder();
		DeclarationList.CopyExcept(Attributes(), listBuilder.Attributes(), null);
		return listBuilder;
	}

	public List<ChildElementContainer> CollectChildren() {
		// The list is sized for every child up front and trimmed after non-matching nodes are
		// skipped; for example, 5 children including 2 containers leave a list of 2.
		List<ChildElementContainer> list = new List<ChildElementContainer>(base.ChildNodeCount());
		foreach (Node2 item in base.Children()) {
			ChildElementContainer container = item as ChildElementContainer;
			if (container != null) {
				list.Add(container);
			}
		}
		list.TrimExcess();
		return list;
	}
}
