/*
 * Builds a node tree inside an XmlBindingContext from a series of writer calls. Most calls ask the
 * processor's session for a node of a numeric kind, with the top of the stack as parent, and push
 * it. EndGroup pops it and attaches it to the document's writer or to a kind 4 parent.
 * BeginDocument must run first to set the document. The entries field follows the property store
 * of the last kind 1, 5 or 6 node and receives WriteFile values.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class ScriptTreeBuilder : IDocumentWriter, IFileSink
{
/// <summary>
/// Open nodes, innermost on top; the top is the parent for each new node.
/// </summary>
private Stack<IStyleInfo> nodes;

private XmlBindingContext document;

/// <summary>
/// Set by EndDocument, Flush and StartGroup, and cleared when a kind 1 node is popped; WriteFile
/// needs it set.
/// </summary>
private EntryCollection10 entries;
private StyleResolver resolver;
private IDocumentProcessor processor;
private IDocumentNode2 anchor;
public ScriptTreeBuilder(IDocumentProcessor processor, StyleResolver resolver, IDocumentNode2 anchor)
{
this.processor = processor;this.resolver = resolver;this.anchor = anchor;nodes = new Stack<IStyleInfo>();}
public IStreamLoader GetDocument()
{
return document;}
public IStyleInfo GetCurrentNode()
{
// An empty stack gives null, so the first node is created without a parent.
if (nodes.Count == 0)
{
return null;}
return nodes.Peek();}
public void PushNode(IStyleInfo node)
{
nodes.Push(node);}
	public void BeginDocument()
{
if (anchor != null)
{
// With an anchor, the document is taken from the anchor's owner document, using an empty first
// lookup argument; otherwise a new context is made.
IEntityFinder2 finder = (IEntityFinder2)anchor.GetAttributes().GetOwnerDocument();document = (XmlBindingContext)finder.FindEntity(string.Empty, ResourceStrings2.GetString(-923523906));}
else
{
document = new XmlBindingContext();}
document.SetSourceAndAnchor(resolver, anchor);}
public void Reset()
{
}

public void EndDocument()
{
// Pushes a kind 1 node and makes its bounds the store that WriteFile writes to.
PushNode(processor.CreateSession().CreateNode(1, document, GetCurrentNode()));entries = (EntryCollection10)((LabelledElement2)GetCurrentNode()).GetBounds();}
public void EndGroup()
{
// Stack.Pop throws InvalidOperationException if no node is open.
IStyleInfo node = nodes.Pop();
if (nodes.Count == 0)
{
((EntryCollection4)document.GetWriter()).Add(node);}
else
{
// A popped node is attached here only to the document root or to a kind 4 parent; under other
// parents it is not added.
IStyleInfo parent = GetCurrentNode();if (parent.GetCode() == 4)
{
((EntryCollection4)((ComponentContext)parent).GetMetadata()).Add(node);}}
// Closing a kind 1 node drops its store, so later property writes need a new store.
if (node.GetCode() == 1)
{
entries = null;}}

public void WriteItems(IList<IResourceLocator> items)
{
ComponentContext context = (ComponentContext)processor.CreateSession().CreateNode(4, document, GetCurrentNode());NameEntryCollection settings = context.GetSettings(); foreach (IResourceLocator item in items)
{
settings.Add(item);}
PushNode(context);}
public void Flush()
{
IStyleInfo node = processor.CreateSession().CreateNode(5, document, GetCurrentNode());entries = (EntryCollection10)((FontDescriptor2)node).GetDefaults();PushNode(node);}

public void WriteAttribute(string prefix, string uri)
{
XmlNamespaceManager namespaces = document.GetNamespaces();
namespaces.AddNamespace(prefix, uri);}
public void WriteHeader(string text)
{
CadSummaryRecord record = (CadSummaryRecord)processor.CreateSession().CreateNode(11, document, GetCurrentNode());record.SetName2(text);PushNode(record);}
public void WriteLabel(string label)
{
ILabeled4 labeled = (ILabeled4)processor.CreateSession().CreateNode(2, document, GetCurrentNode());labeled.SetLabel(label);PushNode(labeled);}
public void WriteElement(string label, IList<IResourceLocator> items)
{
LabeledEntryHost host = (LabeledEntryHost)processor.CreateSession().CreateNode(3, document, GetCurrentNode());host.SetLabel(label);NameEntryCollection entryList = host.GetEntryList(); foreach (IResourceLocator item in items)
{
entryList.Add(item);}
PushNode(host);}
public void StartGroup()
{
IKeyedObject group = (IKeyedObject)processor.CreateSession().CreateNode(6, document, GetCurrentNode());entries = (EntryCollection10)group.GetOwner2();PushNode(group);}
public void StartElement(string name)
{
ICaptioned4 element = (ICaptioned4)processor.CreateSession().CreateNode(0, document, GetCurrentNode());element.SetName(name);PushNode(element);}
public void WriteNode(IStreamLoader loader)
{
// The loader always gets this document as parent, but it is hosted only under a LabeledEntryHost;
// other current nodes cause a report and nothing is attached.
LabeledEntryHost host = GetCurrentNode() as LabeledEntryHost;
((XmlBindingContext)loader).SetParent(document);if (host == null)
{
resolver.GetDefaults().Report(new Observer(string.Format(ResourceStrings2.GetString(-923581734), GetCurrentNode().GetCode())));
return;}
((XmlBindingContext)loader).SetResolver(GetCurrentNode());host.SetHost(loader);}
public void WriteNodes(IResourceDescriptor[] commands)
{
// Commands go into the header of the current node only when it is kind 1 or 6; otherwise they are
// ignored. Each element is cast to CommandNodeBase.
IStyleInfo current = GetCurrentNode();
foreach (CommandNodeBase command in commands)
{
if (current.GetCode() == 1)
{
((LabelledElement2)current).GetHeader().Add(command);}
else if (current.GetCode() == 6)
{
((LabeledNode2)current).GetHeader().Add(command);}}}
	public void WriteFile(string name, IValueAccessor accessor, bool important)
{
// Names are lowercased before lookup, so "Color" and "color" find the same property; -1 means
// unknown.
int index = resolver.GetPropertyIndexByName(name.ToLowerInvariant());
if (index != -1)
{
OperandBuilder property = resolver.GetProperty(index);
if (!resolver.IsInherited(index))
{
// A result whose code is not 2 is rejected only while the accessor still holds a value; otherwise
// the value is stored at index with the important flag.
CodedValue value = property.CreateExpression(accessor, resolver);if (value.GetCode() != 2)
{
if (accessor.GetValue() != null)
{
throw CharTables.CreateRangeError(name);}}
entries.SetEntry(index, value, important);
return;}
(property as PropertyWriterBase).ApplyBorder(resolver, (IFileSink)this, accessor, important);
return;}
// Unknown names are reported through the resolver's defaults instead of throwing.
resolver.GetDefaults().Report(new Observer(string.Format(ResourceStrings2.GetString(-923581699), name)));}

}
