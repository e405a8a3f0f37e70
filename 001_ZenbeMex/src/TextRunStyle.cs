/*
 * A read-only bundle of text-run formatting values. The constructor stores each argument
 * unchanged, and most getters return the stored field. The name collections are kept by reference,
 * so later changes by the caller show through GetPrimaryNames and GetSecondaryNames.
 * HasPrimaryFlag and HasSecondaryFlag instead ask the stored context for IsLocked and IsHidden on
 * every call.
 */
using System.Collections.Generic;
using System.Drawing;

#nullable disable
internal sealed class TextRunStyle
{
  private readonly ContextBase2 context;
  private readonly ICollection<string> primaryNames;
  private readonly ICollection<string> secondaryNames;
  private readonly bool enabled;
  private readonly FontStyle fontStyle;
  private readonly string primaryText;
  private readonly string secondaryText;
  private readonly int size;
  private readonly string identifier;
  private readonly ByteValue paragraphFormat;
  private readonly FourPartId tabStops;
  private readonly TwoPartId borders;
  private readonly Weight shading;
  private readonly FlankingFlags frame;

  /// <summary>
  /// No argument is checked. A null context makes both flag methods throw NullReferenceException,
  /// while the plain getters still work.
  /// </summary>
  public TextRunStyle(ContextBase2 context, string primaryText, string secondaryText, ICollection<string> primaryNames, ICollection<string> secondaryNames, FontStyle fontStyle, bool enabled, int size, string identifier, ByteValue paragraphFormat, FourPartId tabStops, TwoPartId borders, Weight shading, FlankingFlags frame)
  {
    this.context = context;
    this.primaryText = primaryText;
    this.secondaryText = secondaryText;
    this.primaryNames = primaryNames;
    this.secondaryNames = secondaryNames;
    this.fontStyle = fontStyle;
    this.enabled = enabled;
    this.size = size;
    this.identifier = identifier;
    this.paragraphFormat = paragraphFormat;
    this.tabStops = tabStops;
    this.borders = borders;
    this.shading = shading;
    this.frame = frame;
  }

  public ContextBase2 GetContext()
  {
    return this.context;
  }

  public ICollection<string> GetPrimaryNames()
  {
    return this.primaryNames;
  }

  public ICollection<string> GetSecondaryNames()
  {
    return this.secondaryNames;
  }

  public bool HasPrimaryFlag()
  {
    return this.GetContext().IsLocked();
  }

  public bool HasSecondaryFlag()
  {
    return this.GetContext().IsHidden();
  }

  public bool GetEnabled()
  {
    return this.enabled;
  }

  public FontStyle GetFontStyle()
  {
    return this.fontStyle;
  }

  public string GetPrimaryText()
  {
    return this.primaryText;
  }

  public string GetSecondaryText()
  {
    return this.secondaryText;
  }

  public int GetSize()
  {
    return this.size;
  }

  public string GetIdentifier()
  {
    return this.identifier;
  }

  public ByteValue GetParagraphFormat()
  {
    return this.paragraphFormat;
  }

  public FourPartId GetTabStops()
  {
    return this.tabStops;
  }

  public TwoPartId GetBorders()
  {
    return this.borders;
  }

  public Weight GetShading()
  {
    return this.shading;
  }

  public FlankingFlags GetFrame()
  {
    return this.frame;
  }
}
