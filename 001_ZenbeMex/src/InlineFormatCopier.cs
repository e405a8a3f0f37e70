/*
 * Copies run formatting between inline nodes, and can also fill in attributes the source only
 * inherits. CopyInlineFormatting runs byyq and then the inherited-attribute pass.
 * CopyDefaultFormatting applies byyq to each inline in one node's range, with DefaultParagraphFont
 * and the document's styles.
 */
using System;

#nullable disable
internal sealed class InlineFormatCopier : InlineCopierBase, INodeComparer
{
  private readonly bool copyInheritedAttributes;

  internal InlineFormatCopier(ZenbeMex.StyleIdentifier styleIdentifier, ZenbeMex.StyleCollection styles, bool copyInheritedAttributes)
    : base(styleIdentifier, styles)
  {
    this.copyInheritedAttributes = copyInheritedAttributes;
  }

  /// <summary>
  /// Ignores flag and options and delegates to byyp.
  /// </summary>
  ZenbeMex.Node INodeComparer.buri(ZenbeMex.Node source, ZenbeMex.Node target, bool flag, ComparisonOptions options)
  {
    return this.byyp(source, target);
  }

  protected override void CopyInlineFormatting(ZenbeMex.Inline source, ZenbeMex.Inline target)
  {
    this.byyq(source, target);
    this.CopyInheritedAttributes(source, target);
  }

  internal static void CopyDefaultFormatting(ZenbeMex.Node node)
  {
    BarcodeResult range = new BarcodeResult(node, node);
    new InlineFormatCopier(ZenbeMex.StyleIdentifier.DefaultParagraphFont, node.Document.Styles, true).ApplyToRange(range);
  }

  private void ApplyToRange(BarcodeResult range)
  {
    CompositeWalkerBase walker = new CompositeWalkerBase(range);
    try
    {
      while (walker.cmhh())
      {
        // Non-inline nodes are skipped; each inline is both source and target.
        if (walker.cmhs() is ZenbeMex.Inline inline)
          this.byyq(inline, inline);
      }
    }
    finally
    {
      ((IDisposable) walker).Dispose();
    }
  }

  private void CopyInheritedAttributes(ZenbeMex.Inline source, ZenbeMex.Inline target)
  {
    // Does nothing unless enabled and byyp() is non-null.
    if (!this.copyInheritedAttributes || this.byyp() == null)
      return;
    RunFormat inheritedFormat = source.fgff().fiuf(default (AttributeGroup));
    RunFormat sourceFormat = source.fgfg();
    RunFormat targetFormat = target.fgfg();
    for (int index = 0; index < inheritedFormat.bedi(); ++index)
    {
      int key = inheritedFormat.bedq(index);
      object value = inheritedFormat[key];
      // Only keys the source lacks directly and that byyp(key) does not exclude are considered.
      if (!InlineCopierBase.byyp(key) && sourceFormat[key] == null)
      {
        if (value is ExportFlag)
        {
          // An inherited bdni flag is written to the target as bdnk; other flag values are not
          // copied.
          if (value == (object) ExportFlag.bdni && !this.byyp(key, source))
            targetFormat.bedf(key, (object) ExportFlag.bdnk);
        }
        else if (!this.byyp(key, source))
          targetFormat.bedf(key, value);
      }
    }
  }
}
