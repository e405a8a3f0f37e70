/*
 * Presents one FormatCode from IDocumentSettings as both a shape style and a line style. The key
 * is fixed at construction. The indent, opacity and miter limit getters all read the single
 * settings value for that code, and the setters write it. The remaining members return constants
 * or do nothing.
 */
using System.Collections.Generic;

internal sealed class FormatAdapter : IShapeStyled, ILineStyled
{
   private readonly FormatKey key;
   [ZenbeMex.XAttr.xzi]
   private readonly IDocumentSettings settings;

   public FormatAdapter(IDocumentSettings documentSettings, FormatCode code)
   {
      this.settings = documentSettings;
      // epwo is read from the settings once, here, so later changes to the settings do not alter
      // the key.
      this.key = new FormatKey(code, default(AlignKind), documentSettings.aevi().epwo());
   }

   public FormatKey GetProperties()
   {
      return this.key;
   }

   public FormatCode GetDefaultStyle()
   {
      return this.key.GetCode();
   }

   public float GetLeftIndent()
   {
      return this.settings.aevo(this.key.GetCode());
   }

   public void SetLeftIndent(float value)
   {
      this.settings.aevi(this.key.GetCode(), value);
   }

   /// <summary>
   /// The same stored value as GetLeftIndent, not a separate setting.
   /// </summary>
   public float GetOpacity()
   {
      return this.GetLeftIndent();
   }

   public void SetCurrentIndent(float value)
   {
      this.SetLeftIndent(value);
   }

   public float GetMiterLimit()
   {
      return this.GetLeftIndent();
   }

   public float GetInset()
   {
      return float.PositiveInfinity;
   }

   public bool IsFilled()
   {
      return true;
   }

   public void SetIsEnabled(bool value)
   {
   }

   public bool IsHidden()
   {
      return false;
   }

   public void SetIsLocked(bool value)
   {
   }

   public ILayoutInfo GetLayout()
   {
      return this.settings.aevj();
   }

   public void Hide()
   {
   }

   public void Show()
   {
      // The result of aevo is discarded.
      this.settings.aevo();
   }

   System.Collections.Generic.List<RunBase> ILineStyled.GetDashes()
   {
      // A new empty list on each call, so adding to it changes nothing here.
      return new System.Collections.Generic.List<RunBase>();
   }

   LayoutRun ILineStyled.GetCaps()
   {
      return null;
   }

   bool ILineStyled.IsDashed()
   {
      return false;
   }

   void ILineStyled.axrf(bool value)
   {
   }
}
