/*
 * Decides whether a DrawingML shape, or a shape inside a group, should raise a minor formatting
 * loss warning, and sends that warning to the document's callback when one is set.
 * ShouldWarnForShape builds a one-off instance around the callback. ShouldWarn checks the shape
 * itself, then each child Shape of a group. CheckDrawingMlShape dispatches on feqe().annz(): plain
 * shapes go through margin, text effect and fill checks, styled shapes warn unless a known style
 * is ignored, and charts warn under their own condition. Every Warn helper returns true, so a true
 * result means a warning was raised.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class FillRules
{
   private readonly ZenbeMex.IWarningCallback warningCallback;

   private FillRules(ZenbeMex.IWarningCallback callback)
   {
      warningCallback = callback;
   }

   internal static bool ShouldWarnForShape(ZenbeMex.Drawing.ShapeBase shape, bool ignoreKnownStyle)
   {
      FillRules rules = new FillRules(shape.Document.WarningCallback);
      return rules.ShouldWarn(shape, ignoreKnownStyle);
   }

   private bool ShouldWarn(ZenbeMex.Drawing.ShapeBase shape, bool ignoreKnownStyle)
   {
      // The shape itself is checked first; only a group goes on to its children.
      if (CheckDrawingMlShape(shape, ignoreKnownStyle))
         return true;

      if (shape.feqe().annz() != ShapeType2.Group)
         return false;

      // Should check the child shapes of a shape group as well.
      foreach (Shape child in shape.GetChildNodes(NodeType.Shape, true).ToArray())
      {
         // Children with a null feqe() are skipped, and the first child that warns ends the loop.
         if ((child.feqe() != null) && CheckDrawingMlShape(child, ignoreKnownStyle))
            return true;
      }
      return false;
   }

   private bool CheckShape(ZenbeMex.Drawing.ShapeBase shape)
   {
      CloneableNode3 node = shape.feqe();

      // A shape placed relative to the inside or outside margin warns only if femy() holds, efpn
      // accepts node.asan(), and the document has the setting looked up in
      // HasCompatibilitySetting.
      if (shape.femy() && ((RelativeHorizontalPosition.InsideMargin == shape.RelativeHorizontalPosition) || (ZenbeMex.Drawing.RelativeHorizontalPosition.OutsideMargin == shape.RelativeHorizontalPosition)))
      {
         if (MathUtil.efpn(node.asan()) && HasCompatibilitySetting(shape))
            return WarnLayout();
      }

      // Unchecked cast: a plain Shape node reaching this point must be a TextFrameShape.
      TextFrameShape frame = (TextFrameShape) node;
      if (frame.astv() != null)
      {
         if (CheckTextEffect(shape))
            return true;

         if (shape.femy())
         {
            // A ShadeCenter fill kind warns only when asts() is something other than Unset.
            if (frame.anns().aquz() == FillKind.ShadeCenter && frame.asts() != ChoiceSetThirteen.Unset)
               return WarnLayout();
         }
      }

      return false;
   }

   private bool CheckDrawingMlShape(ZenbeMex.Drawing.ShapeBase shape, bool ignoreKnownStyle)
   {
      if (shape.MarkupLanguage != ShapeMarkupLanguage.Dml)
         return false;
      CloneableNode3 node = shape.feqe();
      if (node.annz() == ShapeType2.Shape)
      {
         return CheckShape(shape);
      }
      if (node.annz() == ShapeType2.StyledShape)
      {
         // With ignoreKnownStyle, a style whose name equals the looked-up string passes silently;
         // every other styled shape warns.
         if (ignoreKnownStyle && (((StyleContainer) node).Footer().enhl() == StringTable2.Lookup(-2076759064)))
            return false;
         else
            return WarnMinorLoss(StringTable2.Lookup(-2076696146));
      }
      if (node.annz() == ShapeType2.Chart)
      {
         ChartPartBuilder chart = node as ChartPartBuilder;
         // Charts warn only when cgkh() holds and cgjl().bbta() does not; a node that is not a
         // ChartPartBuilder gives false.
         if ((chart != null) && chart.cgkh() && !chart.cgjl().bbta())
         {
            return WarnChart();
         }
      }
      return false;
   }

   private static bool HasCompatibilitySetting(ZenbeMex.Drawing.ShapeBase shape)
   {
      Document document = shape.Document as Document;
      // False when the shape's document is not a Document or the compatibility lookup returns
      // null.
      return document != null && document.CompatibilityOptions.figq().diyi(StringTable2.Lookup(-2076677636)) != null;
   }

   private bool CheckTextEffect(ZenbeMex.Drawing.ShapeBase shape)
   {
      ParagraphSpacingMode preset = ((TextFrameShape) shape.feqe()).astv().cawx().dzyr();

      // Every preset declared from TextInflateBottom through TextSlantDown warns outright, so this
      // depends on the enum's declaration order.
      if ((preset >= ParagraphSpacingMode.TextInflateBottom) && (preset <= ParagraphSpacingMode.TextSlantDown))
         return WarnLayout();

      switch (preset)
      {
         case ParagraphSpacingMode.TextNoShape:
         case ParagraphSpacingMode.TextStop:
         case ParagraphSpacingMode.TextChevronInverted:
         case ParagraphSpacingMode.TextRingOutside:
         case ParagraphSpacingMode.TextArchDown:
         case ParagraphSpacingMode.TextCircle:
         case ParagraphSpacingMode.TextCirclePour:
         case ParagraphSpacingMode.TextButtonPour:
            // The eight listed presets warn only with a non-solid fill.
            if (HasNonSolidFill(shape))
               return WarnLayout();
            return false;

         default:
            return false;
      }
   }

   private static bool HasNonSolidFill(ZenbeMex.Drawing.ShapeBase shape)
   {
      // Either of the two fill values counts; a null value is treated as no fill and does not
      // trigger the warning.
      return
          ((shape.feox() != null) && (shape.feox() != ZenbeMex.Drawing.FillType.Solid))
       || ((shape.feow() != null) && (shape.feow() != ZenbeMex.Drawing.FillType.Solid))
      ;
   }

   private void Warn(ZenbeMex.WarningType type, ZenbeMex.WarningSource source, string message)
   {
      // Without a callback the warning is dropped, but callers still get true.
      if (warningCallback != null)
      {
         warningCallback.Warning(new ZenbeMex.WarningInfo(type, source, message));
      }
   }

   private bool WarnMinorLoss(string message)
   {
      Warn(ZenbeMex.WarningType.MinorFormattingLoss, WarningSource.DrawingML, message);
      return true;
   }

   /// <summary>
   /// Always returns true. Includes a warning.
   /// </summary>
   private bool WarnChart()
   {
      return WarnMinorLoss(StringTable2.Lookup(-2076696548));
   }

   private bool WarnLayout()
   {
      return WarnMinorLoss(StringTable2.Lookup(-2076696479));
   }
}
