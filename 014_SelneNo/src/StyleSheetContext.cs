/*
 * Holds one style sheet's state: its rule list, owner sheet and node, parent rule, node name,
 * namespace URI, kind list, hidden flag and a namespace manager. Most members are plain getters
 * and setters. The explicit IResourceEntry members forward to the parent rule and the node name.
 * ToString and RemoveRule defer to the rule list. The owner sheet and owner node can only be set
 * together, through SetOwner.
 */
#nullable disable
using System.Xml;

internal sealed partial class StyleSheetContext : IRuleContainer, IResourceEntry
{
  private CssRuleList rules;
  private ParseContext ownerSheet;
  private BaseNode ownerNode;
  private IRuleContainer parentRule;
  private string nodeName;
  private ICssRule ownerRule;
  private string namespaceUri;
  private IStringList2 kind;
  private bool hidden;
  private XmlNamespaceManager namespaceManager;
  private NameTable nameTable;
  private LoadOptions2 loadContext;

  public StyleSheetContext(LoadOptions2 documentType)
  {
    // The rule list is created with a reference to this context.
    this.rules = new CssRuleList(this);
    this.kind = (IStringList2) new TaggedItemList();
    this.nameTable = new NameTable();
    // Each context gets its own name table, so the namespace manager's names are not shared with
    // other contexts.
    this.namespaceManager = new XmlNamespaceManager((XmlNameTable) this.nameTable);
    this.loadContext = documentType;
  }

  /// <summary>
  /// Every instance returns the same fixed string.
  /// </summary>
  public string GetName() => StringDecoder.DecodeString(312673428);

  public bool IsHidden() => this.hidden;

  public void SetHidden(bool value) => this.hidden = value;

  /// <summary>
  /// Returns the node passed to SetOwner, or null before that call.
  /// </summary>
  public BaseNode GetContent() => this.ownerNode;

  public IRuleContainer GetParentRule() => this.parentRule;

  public void SetParentRule(IRuleContainer value) => this.parentRule = value;

  IResourceEntry IResourceEntry.__n76df0cf61a96dece995673ac() => this.GetParentRule();

  public string GetNodeName() => this.nodeName;

  public void SetNodeName(string value) => this.nodeName = value;

  /// <summary>
  /// The resource path is simply the node name.
  /// </summary>
  string IResourceEntry.GetPath() => this.GetNodeName();

  public string __n10fdf6cded037492fa96a304() => this.namespaceUri;

  public void SetNamespaceUri(string value) => this.namespaceUri = value;

  public IStringList2 GetKind() => this.kind;

  public ICssRule OwnerRule => this.ownerRule;

  public void SetOwnerRule(ICssRule value) => this.ownerRule = value;

  /// <summary>
  /// Exposes the same list that RemoveRule and ToString use.
  /// </summary>
  public IItemList CssRules => (IItemList) this.rules;

  public ParseContext GetOwnerSheet() => this.ownerSheet;

  public XmlNamespaceManager GetNamespaceManager() => this.namespaceManager;

  public LoadOptions2 GetLoadContext() => this.loadContext;

  /// <summary>
  /// The second argument becomes the owner node returned by GetContent.
  /// </summary>
  public void SetOwner(ParseContext owner, BaseNode selector)
  {
    this.ownerSheet = owner;
    this.ownerNode = selector;
  }

  public void RemoveRule(int i) => this.rules.bipn(i);

  public override string ToString() => this.rules.ToString();
}
