/*
 * Represents a font-face style rule made of a family name and a list of source lists, and writes
 * it as text. IsValid requires a family name that is not whitespace-only and at least one source
 * list. The options-only Serialize rents a pooled StringBuilder, writes through the TextWriter
 * overload, and returns what StringBuilderPool2.Return gives back for that builder. The writer
 * overload emits the rule name and braces around font-family, one src declaration per source list,
 * and the remaining descriptors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed partial class FontFaceRule : FontFace
{
  /// <summary>
  /// Created once in the constructor and handed out by reference from FontSources, so callers fill
  /// this list directly.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly List<FontFaceRule.FontSourceList> sources;

  public FontFaceRule() => this.sources = new List<FontFaceRule.FontSourceList>();

  public List<FontFaceRule.FontSourceList> FontSources() => this.sources;

  public override bool IsValid()
  {
    if (TextDirectionHelper.IsWhiteSpaceOnly(this.FamilyName()))
      return false;
    return !CollectionExtensions.IsNullOrEmpty<FontFaceRule.FontSourceList>(this.sources);
  }

  public override string Serialize(FormatOptions context)
  {
    StringBuilder stringBuilder = StringBuilderPool2.Rent();
    StringWriter stringWriter = new StringWriter(stringBuilder);
    try
    {
      this.Serialize(context, (TextWriter) stringWriter);
    }
    finally
    {
      stringWriter?.Dispose();
    }
    return StringBuilderPool2.Return(stringBuilder);
  }

  public override void Serialize(FormatOptions context, TextWriter writer)
  {
    // Writes one tab per level below the first, so CountNodes 3 gives two tabs; with indentation
    // on, CountNodes must be at least 1, because a negative count makes the string constructor
    // throw.
    string indent = context.IsIndented() ? new string('\t', this.CountNodes() - 1) : string.Empty;
    writer.Write(indent);
    writer.Write(this.AtRuleName());
    writer.Write(" { ");
    if (context.IsIndented())
      writer.WriteLine();
    if (!TextDirectionHelper.IsWhiteSpaceOnly(this.FamilyName()))
    {
      writer.Write(indent);
      string name = "font-family";
      string value = CssWriter.Quote(this.FamilyName(), context.GetQuoteStyle());
      CssWriter.WriteProperty(name, value, context, writer);
    }
    foreach (FontFaceRule.FontSourceList source in this.sources)
    {
      writer.Write(indent);
      // A source list with no entries produces no src declaration.
      if (CollectionExtensions.IsNullOrEmpty<FontFaceRule.FontSourceList.FontSourceBase2>(source.Entries()))
        continue;
      if (context.IsIndented())
        writer.Write('\t');
      writer.Write("src");
      writer.Write(": ");
      // Every entry except the last is followed by a comma, so entries a, b and c become "src: a,
      // b, c; ".
      for (int index = 0; index < source.Entries().Count - 1; ++index)
      {
        ((ITextSerializer) source.Entries()[index]).Serialize(context, writer);
        writer.Write(", ");
      }
      ((ITextSerializer) source.Entries()[source.Entries().Count - 1]).Serialize(context, writer);
      writer.Write("; ");
      if (context.IsIndented())
        writer.WriteLine();
    }
    // Weight and style are written only when HashKey returns false, and stretch and source only
    // when IsBusy returns false. Stretch and source go through WriteProperty with the name from
    // Progress and the value from Status.
    if (!this.Weight().HashKey())
    {
      writer.Write(indent);
      this.Weight().Serialize(context, writer);
    }
    if (!this.Style().HashKey())
    {
      writer.Write(indent);
      this.Style().Serialize(context, writer);
    }
    if (!this.Stretch().IsBusy())
    {
      writer.Write(indent);
      string name = this.Stretch().Progress().Name();
      CssWriter.WriteProperty(name, this.Stretch().Status(), false, context, writer);
    }
    if (!this.Source().IsBusy())
    {
      writer.Write(indent);
      string name = this.Source().Progress().Name();
      CssWriter.WriteProperty(name, this.Source().Status(), false, context, writer);
    }
    if (this.UnicodeRange() != null)
    {
      writer.Write(indent);
      this.UnicodeRange().Serialize(context, writer);
    }
    writer.Write(indent);
    writer.Write("}");
  }

  internal sealed partial class FontSourceList
  {
    private readonly List<FontFaceRule.FontSourceList.FontSourceBase2> entries;

    public FontSourceList() => this.entries = new List<FontFaceRule.FontSourceList.FontSourceBase2>();

    internal sealed partial class UrlFontSource : FontFaceRule.FontSourceList.FontSourceBase2, ITextSerializer
    {
      private readonly string url;
      private readonly FontResourceBase2 font;
      private readonly FontFormat format;

      private UrlFontSource(string name, FontResourceBase2 style, FontFormat hints)
      {
        this.url = name;
        this.font = style;
        this.format = hints;
      }
    }

    internal sealed partial class LocalFontSource : FontFaceRule.FontSourceList.FontSourceBase2, ITextSerializer
    {
      private readonly string familyName;

      internal LocalFontSource(string familyName)
      {
        // Rejects any family name that IsWhiteSpaceOnly flags, throwing an ArgumentException that
        // names the parameter.
        if (TextDirectionHelper.IsWhiteSpaceOnly(familyName))
          throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object) "Family name"), nameof (familyName));
        this.familyName = familyName;
      }
    }
  }
}
