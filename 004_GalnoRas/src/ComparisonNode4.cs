/*
 * A comparison-tree node for a style sheet element: it keeps inline CSS text, a style object built
 * lazily from that text, a name-to-value attribute map, links to its parent and children, and
 * pending change data. ApplyChanges resolves a change in a fixed order. First the CSS declarations
 * are folded into the attribute map and the style is erased. Then a reject restores the old
 * property values, or, when there are no style changes, the update status may be set to "delete".
 * Finally the change type and style changes are cleared. The remaining members are plain accessors
 * over private fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Comparison.Html.Contracts.Style;
using GalnoRas.Comparison.Result;
using GalnoRas.Comparison.Options;

internal sealed class ComparisonNode4 : IStyledNode, IComparisonContainer, IComparisonNode, System.Collections.IEnumerable, IIdentifiable
{
    public string Text
    {
        get
        {
            return this.text;
        }
        set
        {
            this.text = value;
        }
    }

    public string NodeName
    {
        get
        {
            return this.nodeName;
        }
    }

    public void SetNodeName(string type)
    {
        this.nodeName = type;
    }

    public ChangeType Type
    {
        get
        {
            return this.changeType;
        }
        set
        {
            this.changeType = value;
        }
    }

    /// <summary>
    /// Built on first read from the current style text and then cached; setting null drops the
    /// cache, so the next read builds a new wrapper from whatever GetStyleText returns at that
    /// time.
    /// </summary>
    public IComparisonStyle Style
    {
        get
        {
            IComparisonStyle result;
            if ((result = this.style) == null)
            {
                result = (this.style = new CssStyleWrapper(this.GetStyleText()));
            }
            return result;
        }
        set
        {
            if (value == null)
            {
                this.style = null;
            }
            else
            {
                this.style = value;
            }
        }
    }

    public List<KeyValuePair<string, string>> Attributes
    {
        get
        {
            return this.attributes;
        }
        set
        {
            this.attributes = value;
        }
    }

    public StyleChangeInfo[] StyleChanged
    {
        get
        {
            return this.styleChanged;
        }
        set
        {
            this.styleChanged = value;
        }
    }

    public List<IComparisonContainer> ChildsList
    {
        get
        {
            return this.childsList;
        }
        set
        {
            this.childsList = value;
        }
    }

    public IComparisonContainer Parent
    {
        get
        {
            return this.parent;
        }
        set
        {
            this.parent = value;
        }
    }

    public string GetId()
    {
        return this.id;
    }

    public void SetId(string value)
    {
        this.id = value;
    }

    public string GetKey()
    {
        return this.key;
    }

    public void SetKey(string value)
    {
        this.key = value;
    }

    public string GetStyleText()
    {
        return this.styleText;
    }

    public void SetStyleText(string value)
    {
        this.styleText = value;
    }

    /// <summary>
    /// Zero when no child list is set, so callers need not check ChildsList for null.
    /// </summary>
    public int Count
    {
        get
        {
            return (this.ChildsList != null) ? this.ChildsList.Count : 0;
        }
    }

    public int IndexOfNode
    {
        get
        {
            return this.indexOfNode;
        }
        set
        {
            this.indexOfNode = value;
        }
    }

    public string StatusForUpdate
    {
        get
        {
            return this.statusForUpdate;
        }
        set
        {
            this.statusForUpdate = value;
        }
    }

    public IComparisonContainer OldContainer
    {
        get
        {
            return this.oldContainer;
        }
        set
        {
            this.oldContainer = value;
        }
    }

    private Dictionary<string, string> GetCssAttributes()
    {
        return this.cssAttributes;
    }

    /// <summary>
    /// Returns the live map, not a copy, so changes made through it affect this node directly.
    /// </summary>
    public Dictionary<string, string> GetAttributeMap()
    {
        return this.GetCssAttributes();
    }

    /// <summary>
    /// Inserts or overwrites: with {color: red} in the map, the pair (color, blue) replaces red,
    /// while (width, 10px) adds a second entry.
    /// </summary>
    public void UpdateStyleAttribute(KeyValuePair<string, string> pair)
    {
        if (this.GetCssAttributes().ContainsKey(pair.Key))
        {
            this.GetCssAttributes()[pair.Key] = pair.Value;
        }
        else
        {
            this.GetCssAttributes().Add(pair.Key, pair.Value);
        }
    }

    public void ApplyChanges(ComparisonAction action)
    {
        // The CSS must be moved before the action runs. RestoreOldStyles then writes old values
        // over the current declarations already in the map, and the style is erased
        // afterwards.
        this.MoveCssToAttributes();
        this.ApplyAction(action);
    }

    private void MoveCssToAttributes()
    {
        // Each "name:value" declaration writes that name and value into the attribute map. Empty
        // pieces, and values that themselves contain ':', split into a part count other than two
        // and are skipped.
        string[] array = this.Style.GetFullCss().Split(new char[]
        {
            ';'
        });
        for (int i = 0; i < array.Length; i++)
        {
            string[] parts = array[i].Split(new char[]
            {
                ':'
            });
            // Keys and values are kept as written, with no trimming: "color:red;width:10px" yields
            // color→red and width→10px, but "color: red" stores the value " red".
            if (parts.Length == 2)
            {
                this.UpdateStyleAttribute(new KeyValuePair<string, string>(parts[0], parts[1]));
            }
        }
        this.Style.EraseCssStyle();
    }

    /// <summary>
    /// A null key is ignored; a key not in the map leaves it unchanged, since Dictionary.Remove
    /// returns false rather than throwing.
    /// </summary>
    public void RemoveAttribute(KeyValuePair<string, string> key)
    {
        if (key.Key != null)
        {
            this.GetCssAttributes().Remove(key.Key);
        }
    }

    /// <summary>
    /// Only a reject writes anything: each recorded property gets its old value back in the
    /// attribute map, overwriting the value just moved there from the CSS; on accept the moved
    /// current values stay.
    /// </summary>
    private void RestoreOldStyles(ComparisonAction action)
    {
        if (action == ComparisonAction.Reject)
        {
            StyleChangeInfo[] styleChanged = this.StyleChanged;
            for (int i = 0; i < styleChanged.Length; i++)
            {
                StyleChangeInfo styleChangeInfo = styleChanged[i];
                // OldValue is cast, not converted, so it must hold a string or null.
                this.UpdateStyleAttribute(new KeyValuePair<string, string>(styleChangeInfo.PropertyName, (string)styleChangeInfo.OldValue));
            }
        }
    }

    /// <summary>
    /// Marks the node for deletion in opposite cases: accept when the node has an old container,
    /// reject when it has none. Other actions, and the unmatched cases, leave StatusForUpdate as it
    /// was.
    /// </summary>
    private void ApplyContainerAction(ComparisonAction action)
    {
        switch (action)
        {
            case ComparisonAction.Accept:
                if (this.OldContainer != null)
                {
                    this.StatusForUpdate = "delete";
                }
                break;
            case ComparisonAction.Reject:
                if (this.OldContainer == null)
                {
                    this.StatusForUpdate = "delete";
                }
                break;
        }
    }

    /// <summary>
    /// Style changes take precedence: with one StyleChangeInfo and Reject, old styles are restored
    /// and StatusForUpdate is not touched; with StyleChanged null or empty, the container rule
    /// decides instead.
    /// </summary>
    private void ApplyAction(ComparisonAction action)
    {
        if (this.StyleChanged != null && this.StyleChanged.Length != 0)
        {
            this.RestoreOldStyles(action);
        }
        else
        {
            this.ApplyContainerAction(action);
        }
        // Resetting here means a second ApplyChanges finds no style changes and goes to the
        // container rule.
        this.Type = ChangeType.NotModified;
        this.StyleChanged = new StyleChangeInfo[0];
    }

    /// <summary>
    /// The given dictionary is stored itself, so the caller and this node share one attribute map.
    /// </summary>
    public ComparisonNode4(string style, Dictionary<string, string> attributes)
    {
        this.styleText = style;
        this.cssAttributes = attributes;
        this.SetNodeName("StyleSheetElement");
        this.ChildsList = new List<IComparisonContainer>(0);
    }

    /// <summary>
    /// Starts with empty style text, an empty map and no children.
    /// </summary>
    public ComparisonNode4()
    {
        this.styleText = "";
        this.cssAttributes = new Dictionary<string, string>(0);
        this.SetNodeName("StyleSheetElement");
        this.ChildsList = new List<IComparisonContainer>(0);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string text;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nodeName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChangeType changeType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IComparisonStyle style;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<KeyValuePair<string, string>> attributes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private StyleChangeInfo[] styleChanged;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<IComparisonContainer> childsList;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IComparisonContainer parent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string id;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string key;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string styleText;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int indexOfNode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string statusForUpdate;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IComparisonContainer oldContainer;

    /// <summary>
    /// Readonly fixes only the reference; the map's contents change through UpdateStyleAttribute
    /// and RemoveAttribute.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<string, string> cssAttributes;
}
