/*
 * Fills a ParagraphFormat's spacing and indents through two overrides. The options path first
 * applies fixed presets for two node names, then indents resolved through a Coordinate for
 * paragraph context and Bidi, and only then ParagraphFormatHelper.bbmi. The bag path calls bbmi
 * first and then the individual appliers, so their values replace anything bbmi may have set. All
 * spacing passes through SetSpaceBefore or SetSpaceAfter.
 */
using System.Runtime.CompilerServices;

#nullable disable
namespace ZenbeMex
{
    internal sealed class ParagraphSpacingApplier(BorderFactory factory) : ParagraphPropertiesApplier(factory)
    {
        protected override void ApplyRemainingProperties(ParagraphFormat format, ConversionOptions2 options)
    {
      IStyledNode2 node = options.eupd();
      // Fixed preset for one node name: 5 before and after with both auto flags on, and multiple
      // line spacing of 12; later steps may still overwrite these values.
      if (node.GetName() == StringTable2.Lookup(-2076441969))
      {
        format.SpaceBefore = 5.0;
        format.SpaceBeforeAuto = true;
        format.SpaceAfter = 5.0;
        format.SpaceAfterAuto = true;
        format.LineSpacingRule = LineSpacingRule.Multiple;
        format.LineSpacing = 12.0;
      }
      if (node.GetName() == StringTable2.Lookup(-2076887490))
      {
        string[] names = node.GetAttributeNames();
        // Applies only when the node has attributes and its first attribute name matches, ignoring
        // case; the auto flags are set but line spacing is left alone.
        if (names.Length != 0 && string.Equals(names[0], StringTable2.Lookup(-2076188972), System.StringComparison.OrdinalIgnoreCase))
        {
          format.SpaceBefore = 5.0;
          format.SpaceBeforeAuto = true;
          format.SpaceAfter = 5.0;
          format.SpaceAfterAuto = true;
        }
      }
      ParagraphSpacingApplier.ApplyIndents(format, options);
      ParagraphFormatHelper.bbmi(options.euox(), format, true);
    }

        protected override void ApplyRemainingProperties(ParagraphFormat format, PropertyBag5 properties)
    {
      ParagraphFormatHelper.bbmi(properties, format, true);
      ParagraphSpacingApplier.ApplySpaceBefore(format, properties);
      ParagraphSpacingApplier.ApplyRightIndent(format, properties);
      ParagraphSpacingApplier.ApplySpaceAfter(format, properties);
      ParagraphSpacingApplier.ApplyLeftIndent(format, properties);
      ParagraphSpacingApplier.ApplyNoSpaceBetween(format, properties);
    }

        private static void ApplyIndents(ParagraphFormat format, ConversionOptions2 options)
    {
      // A side is placed on the coordinate only when MathUtil.efpt is false for it; the other
      // sides stay unset.
      double leftValue = options.euox().fbdz(StringTable2.Lookup(-2076441935));
      double rightValue = options.euox().fbdz(StringTable2.Lookup(-2076441900));
      double beforeValue = options.euox().fbdz(StringTable2.Lookup(-2076441875));
      double afterValue = options.euox().fbdz(StringTable2.Lookup(-2076441316));
      Coordinate coordinate = new Coordinate();
      if (!MathUtil.efpt(leftValue))
        coordinate.cjon(leftValue);
      if (!MathUtil.efpt(rightValue))
        coordinate.cjoj(rightValue);
      if (!MathUtil.efpt(beforeValue))
        coordinate.cjoi(beforeValue);
      if (!MathUtil.efpt(afterValue))
        coordinate.cjol(afterValue);
      Coordinate resolved = coordinate.WithY(LayoutContext5.Paragraph, format.Bidi);
      if (resolved.cjoq())
      {
        // List items add the resolved value to their current indent: 36 plus a resolved 18 gives
        // 54, while a plain paragraph gets 18.
        if (format.IsListItem)
          format.LeftIndent += resolved.cjop();
        else
          format.LeftIndent = resolved.cjop();
      }
      if (resolved.cjom())
        format.RightIndent = resolved.cjol();
      // Negative spacing is raised to 0 before the limit check.
      if (resolved.cjok())
        ParagraphSpacingApplier.SetSpaceBefore(format, System.Math.Max(resolved.cjoj(), 0.0));
      if (!resolved.cjoo())
        return;
      ParagraphSpacingApplier.SetSpaceAfter(format, System.Math.Max(resolved.cjon(), 0.0));
    }

        private static void ApplySpaceBefore(ParagraphFormat format, PropertyBag5 properties)
    {
      double num = properties.fbdz(StringTable2.Lookup(-2076441875));
      if (MathUtil.efpt(num))
        return;
      ParagraphSpacingApplier.SetSpaceBefore(format, num);
    }

        private static void ApplyRightIndent(ParagraphFormat format, PropertyBag5 properties)
    {
      double num = properties.fbdz(StringTable2.Lookup(-2076441900));
      if (MathUtil.efpt(num))
        return;
      format.RightIndent = num;
    }

        private static void ApplySpaceAfter(ParagraphFormat format, PropertyBag5 properties)
    {
      double num = properties.fbdz(StringTable2.Lookup(-2076441316));
      if (MathUtil.efpt(num))
        return;
      ParagraphSpacingApplier.SetSpaceAfter(format, num);
    }

        private static void ApplyLeftIndent(ParagraphFormat format, PropertyBag5 properties)
    {
      double num = properties.fbdz(StringTable2.Lookup(-2076441935));
      if (MathUtil.efpt(num))
        return;
      // Always replaces the indent, with no list-item addition and, as in the spacing appliers
      // here, no clamp to zero.
      format.LeftIndent = num;
    }

        private static void SetSpaceBefore(ParagraphFormat format, double value)
    {
      // Values up to 1584 inclusive are stored with auto off. Larger values only turn auto on and
      // keep the previous SpaceBefore, so 1584 is stored while 1600 just sets SpaceBeforeAuto.
      if (value <= 1584.0)
      {
        format.SpaceBefore = value;
        format.SpaceBeforeAuto = false;
      }
      else
        format.SpaceBeforeAuto = true;
    }

        private static void SetSpaceAfter(ParagraphFormat format, double value)
    {
      // Same limit as SetSpaceBefore, applied to SpaceAfter.
      if (value <= 1584.0)
      {
        format.SpaceAfter = value;
        format.SpaceAfterAuto = false;
      }
      else
        format.SpaceAfterAuto = true;
    }

        private static void ApplyNoSpaceBetween(ParagraphFormat format, PropertyBag5 properties)
    {
      // Only ever turns the flag on; a false result leaves any existing setting as it was.
      if (!properties.fbdz(StringTable2.Lookup(-2076191426), StringTable2.Lookup(-2076768867)))
        return;
      format.NoSpaceBetweenParagraphsOfSameStyle = true;
    }
  }
}
