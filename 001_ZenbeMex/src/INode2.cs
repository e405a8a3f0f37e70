/*
 * Tree node with parent, child and sibling navigation. It gives attribute access, including a
 * default fallback, plus namespace, text, name and prefix, and a locked flag.
 */
#nullable disable
internal interface INode2
{
  INode2 Parent2();

  INode2 FirstChild();

  INode2 NextElementSibling();

  INode2 ParentElement();

  INode2[] GetChildren();

  string GetAttribute(string name);

  string[] GetAttributeNames();

  string GetNamespaceUri();

  string GetAttributeOrDefault(string name, string defaultValue);

  string GetText();

  string GetName();

  string GetPrefix();

  bool IsLocked();
}
