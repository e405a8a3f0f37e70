/*
 * Base for math parsers that act on a DocumentBuilder3. It inserts OfficeMath nodes into the
 * builder and applies attribute bags to them. It also walks property tokens from the builder's
 * token reader, handing each unrecognised name to the subclass's TryProcessProperty.
 */
using System;

internal abstract class MathParserBase : IBorderSetter
{
   private readonly DocumentBuilder3 builder;
   private readonly ElementVisitor2 visitor;
   private readonly ShapeRenderer4 renderer;

   public void SetPen(NodeFilter filter)
   {
      this.GetPen().davz(new ZenbeMex.Math.OfficeMath(this.GetPen().abfp(), filter));
   }

   public void SetPenAndBrush(NodeFilter filter, IAttributeReader attributes)
   {
      // Only a PropertyBag4 is handled; any other reader leaves the builder unchanged.
      PropertyBag4 bag = attributes as PropertyBag4;
      if (bag != null)
      {
         ZenbeMex.Math.OfficeMath officeMath = new ZenbeMex.Math.OfficeMath(this.GetPen().abfp(), filter, bag);
         this.GetPen().davz(officeMath);
         // The attributes are applied after the node has been passed to davz.
         this.GetPen().dauf.attm(bag, officeMath);
      }
   }

   public void ResetBorder()
   {
      this.GetPen().davz(ZenbeMex.NodeType.OfficeMath);
   }

   public IAttributeReader GetBrush()
   {
      // A new empty bag on each call.
      return new PropertyBag4();
   }

   public void ClearBorder()
   {
      this.renderer.DrawDefaultProtected(this.GetPen());
   }

   public void SetBrush(IAttributeReader attributes)
   {
      while (this.GetBrushResult().aaux(StringTable.cgza(1247595843)))
      {
         string text = this.GetBrushResult().aavj();
         string key;
         if ((key = text) != null)
         {
            if (key == StringTable.cgza(1247595861))
            {
               // This cast throws InvalidCastException when attributes is not a PropertyBag4.
               this.visitor.Apply(this.GetPen(), (PropertyBag4)attributes);
               continue;
            }
            // These two names are consumed without any action.
            if (key == StringTable.cgza(1247786753) || key == StringTable.cgza(1247103946))
            {
               continue;
            }
         }
         // aavj is called again here to get the name. When the subclass declines it, aauy runs
         // before the loop tests aaux again.
         if (!this.TryProcessProperty(this.GetBrushResult().aavj(), attributes))
         {
            this.GetBrushResult().aauy();
         }
      }
   }

   protected abstract bool TryProcessProperty(string name, IAttributeReader attributes);

   protected MathParserBase(DocumentBuilder3 documentBuilder, ElementVisitor2 elementVisitor, ShapeRenderer4 shapeRenderer)
   {
      this.builder = documentBuilder;
      this.visitor = elementVisitor;
      this.renderer = shapeRenderer;
   }

   [System.Runtime.CompilerServices.SpecialName]
   public DocumentBuilder3 GetPen()
   {
      return this.builder;
   }

   [System.Runtime.CompilerServices.SpecialName]
   public TokenReader3 GetBrushResult()
   {
      // Fetched from the builder on every call rather than cached.
      return this.builder.abfq();
   }
}
