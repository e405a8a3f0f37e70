/*
 * Record holding five optional strings and an ordered list of entries, built on ComponentBase with
 * the code 11. GetName composes a summary from resource format strings: the description always,
 * then caption, the entries joined through GetHint, alias, label and tooltip each only when
 * non-empty, and a closing '}'. The setters' names differ from the fields they write: SetName2
 * sets description, SetLayerName caption, SetStyleName alias, SetPlotStyleName label and
 * SetMaterialName tooltip.
 */
using System.Collections.Generic;

internal sealed class CadSummaryRecord : ComponentBase, ILocalizedEntity, IStyleInfo
    {
    private string description;

    private string caption;

    private string alias;

    private string label;

    private string tooltip;

    /// <summary>
    /// Handed out by reference through GetEntries, so callers add entries to this list directly.
    /// </summary>
    private readonly List<string> entries = new List<string>();

    public List<string> GetEntries() => entries;

    public CadSummaryRecord(XmlBindingContext acadDataLayer, IStyleInfo drawingWriter)
      : base(acadDataLayer, drawingWriter, 11)
    {
    }

    public override string GetName()
    {
      var stringBuilder = new System.Text.StringBuilder();
      stringBuilder.AppendFormat(ResourceStrings2.GetString(-923509648), ResourceStrings2.GetString(-923509681), description);
      if (!string.IsNullOrEmpty(GetCaption()))
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923509670), GetCaption());
      if (GetEntries().Count != 0)
      {
        // GetHint is implemented explicitly, so the cast is needed to call it.
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923509720), ((ILocalizedEntity)this).GetHint());
      }
      if (!string.IsNullOrEmpty(GetAlias()))
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923509756), GetAlias());
      if (!string.IsNullOrEmpty(GetLabel()))
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923509744), GetLabel());
      if (!string.IsNullOrEmpty(GetTooltip()))
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923509268), GetTooltip());
      stringBuilder.Append('}');
      return stringBuilder.ToString();
    }

    public string GetDescription() => description;

    public void SetName2(string value)
    {
      description = value;
    }

    public string GetCaption() => caption;

    public void SetLayerName(string value)
    {
      caption = value;
    }

    public string GetAlias() => alias;

    public void SetStyleName(string value)
    {
      alias = value;
    }

    public string GetLabel() => label;

    public void SetPlotStyleName(string value)
    {
      label = value;
    }

    public string GetTooltip() => tooltip;

    public void SetMaterialName(string value)
    {
      tooltip = value;
    }

    string ILocalizedEntity.GetHint()
    {
      if (entries.Count == 0)
        return string.Empty;
      var stringBuilder = new System.Text.StringBuilder();
      List<string>.Enumerator enumerator = entries.GetEnumerator();
      // The first entry uses one format and each later entry another; with three entries the first
      // format is applied once and the second twice.
      enumerator.MoveNext();
      stringBuilder.AppendFormat(ResourceStrings2.GetString(-923509306), enumerator.Current);
      while (enumerator.MoveNext())
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923509302), enumerator.Current);
      return stringBuilder.ToString();
    }
  }
