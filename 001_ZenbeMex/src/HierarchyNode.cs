/*
 * Models one tree node: an id, a name, a marked flag, two lCb item collections, a child list and a
 * parent link. AddChild sets the child's parent to this node. ToString renders the subtree with
 * growing indentation, and DeepClone copies the subtree recursively into nodes with no parent.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class HierarchyNode {
  protected IList children;
  protected int id;
  protected lCb primaryItems;
  protected HierarchyNode parent;
  protected lCb secondaryItems;
  protected String name;
  protected bool marked;
  /// <summary>
  /// A null children argument is replaced by TCb.f(), and any other list goes through TCb.h, so a
  /// null list is never stored in the field.
  /// </summary>
  public HierarchyNode(IList children, int id, lCb primaryItems, HierarchyNode parent, lCb secondaryItems, String name, bool marked) {
    if (children == null) {
      this.children = TCb.f();
    } else {
      this.children = TCb.h(children);
    }
    this.id = id;
    this.primaryItems = primaryItems;
    this.parent = parent;
    this.secondaryItems = secondaryItems;
    this.name = name;
    this.marked = marked;
  }
  public int GetId() {
    return this.id;
  }
  /// <summary>
  /// Callers get the children wrapped in a kCb, not the list field itself.
  /// </summary>
  public IEnumerable GetChildren() {
    return new kCb(this.children);
  }
  public bool IsMarked() {
    return this.marked;
  }
  public void SetMarked(bool value) {
    this.marked = value;
  }
  /// <summary>
  /// The item getters and SetPrimaryItems each wrap the collection in a new mCb on every call.
  /// </summary>
  public lCb GetSecondaryItems() {
    return new mCb(this.secondaryItems);
  }
  public String GetName() {
    return this.name;
  }
  public bool HasChildren() {
    return !(this.children.Count == 0);
  }
  public lCb GetPrimaryItems() {
    return new mCb(this.primaryItems);
  }
  public void SetPrimaryItems(lCb items) {
    this.primaryItems = new mCb(items);
  }
  public HierarchyNode GetParent() {
    return this.parent;
  }
  public void SetParent(HierarchyNode node) {
    this.parent = node;
  }
  public void AddChild(HierarchyNode child) {
    child.SetParent(this);
    this.children.Add(child);
  }
  public void RemoveChild(HierarchyNode child) {
    this.children.Remove(child);
  }
  public override String ToString() {
    return ToString(String.Empty);
  }
  /// <summary>
  /// Each nesting level appends iEb.i(-612708387) to the indent, so a grandchild's line carries it
  /// twice. Every node closes its block with its own indented '}' line.
  /// </summary>
  public String ToString(String indent) {
    StringBuilder builder = new StringBuilder();
    builder.Append(indent);
    builder.Append(this.name);
    builder.Append(iEb.i(-612903631));
    builder.Append(TCb.a);
    foreach (HierarchyNode child in this.children) {
      builder.Append(child.ToString(indent + iEb.i(-612708387)));
    }
    builder.Append(indent);
    builder.Append('}');
    builder.Append(TCb.a);
    return builder.ToString();
  }
  public Object Clone() {
    return this.DeepClone();
  }
  public HierarchyNode DeepClone() {
    // The copy starts with an empty child list and a null parent, so a cloned root is detached
    // from the original's parent. Each child is cloned recursively and attached to the copy.
    HierarchyNode copy = new HierarchyNode(TCb.f(), this.id, new mCb(this.primaryItems), null, new mCb(this.secondaryItems), this.name, this.marked);
    foreach (HierarchyNode child in this.children) {
      HierarchyNode childCopy = child.DeepClone();
      childCopy.SetParent(copy);
      copy.AddChild(childCopy);
    }
    return copy;
  }
}
