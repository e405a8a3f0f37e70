/*
 * Describes a font by family, size, unit, charset and style flags, with setters private so values
 * come only from the constructors. Every public constructor routes through Initialize, which
 * validates family and size before any field is set. Equality, hashing and ToString all read the
 * same five fields, so two specs built from equal arguments compare equal and hash alike.
 */
using System;

[Serializable]
[Category(CategoryKind.Data)]
internal sealed class FontSpec
{
   [ArrayProperty]
   private FontCharset charset;

   [ArrayProperty]
   private float size;

   [ArrayProperty]
   private FontStyleFlags style;

   [ArrayProperty]
   private GraphicsUnitKind unit;

   [ArrayProperty]
   private string familyName;

   /// <summary>
   /// Style is a flag set, so several checks can hold at once: Bold | Italic makes both IsBold and
   /// IsItalic return true.
   /// </summary>
   public bool IsBold()
   {
      return (GetStyle() & FontStyleFlags.Bold) != 0;
   }

   public FontCharset GetCharset()
   {
      return charset;
   }

   private void SetCharset(FontCharset value)
   {
      charset = value;
   }

   public bool IsItalic()
   {
      return (GetStyle() & FontStyleFlags.Italic) != 0;
   }

   public string GetFamilyName()
   {
      return familyName;
   }

   private void SetFamilyName(string value)
   {
      familyName = value;
   }

   public bool IsStrikeout()
   {
      return (GetStyle() & FontStyleFlags.Strikeout) != 0;
   }

   public bool IsUnderline()
   {
      return (GetStyle() & FontStyleFlags.Underline) != 0;
   }

   public FontStyleFlags GetStyle()
   {
      return style;
   }

   private void SetStyle(FontStyleFlags value)
   {
      style = value;
   }

   public float GetSize()
   {
      return size;
   }

   private void SetSize(float value)
   {
      size = value;
   }

   public GraphicsUnitKind GetUnit()
   {
      return unit;
   }

   private void SetUnit(GraphicsUnitKind value)
   {
      unit = value;
   }

   /// <summary>
   /// Copies family, size, charset and unit from original but replaces the whole style, so passing
   /// Regular drops every flag; Initialize still re-validates the copied family and size.
   /// </summary>
   public FontSpec(FontSpec original, FontStyleFlags style)
   {
      if (original == null) {
         throw new ArgumentNullException("original");
      }

      Initialize(original.familyName, original.size, original.charset, original.GetUnit(), style);
   }

   /// <summary>
   /// The shorter forms fill in Default charset, Point unit and Regular style for whatever they
   /// omit.
   /// </summary>
   public FontSpec(string family, float size)
   {
      Initialize(family, size, FontCharset.Default, GraphicsUnitKind.Point, FontStyleFlags.Regular);
   }

   public FontSpec(string family, float size, FontStyleFlags style)
   {
      Initialize(family, size, FontCharset.Default, GraphicsUnitKind.Point, style);
   }

   public FontSpec(string family, float size, GraphicsUnitKind unit)
   {
      Initialize(family, size, FontCharset.Default, unit, FontStyleFlags.Regular);
   }

   public FontSpec(string family, float size, FontStyleFlags style, GraphicsUnitKind unit, FontCharset charset)
   {
      Initialize(family, size, charset, unit, style);
   }

   public FontSpec(string family, float size, FontStyleFlags style, GraphicsUnitKind unit)
   {
      Initialize(family, size, FontCharset.Default, unit, style);
   }

   /// <summary>
   /// Skips Initialize, so the fields keep their defaults (null family, size 0) until code inside
   /// the class sets them.
   /// </summary>
   internal FontSpec()
   {
   }

   public FontSpec Clone()
   {
      return ValueGuard.RequireNonNull<FontSpec>(this);
   }

   public override bool Equals(object obj)
   {
      if (object.ReferenceEquals(this, obj)) {
         return true;
      }

      var other = obj as FontSpec;
      return other != null && IsEqualTo(other);
   }

   /// <summary>
   /// Mixes the same five fields IsEqualTo compares, multiplying by 397 before each XOR; a null
   /// family contributes 0.
   /// </summary>
   public override int GetHashCode()
   {
      return ((((int)charset * 397 ^ size.GetHashCode()) * 397 ^ (int)style) * 397 ^ (int)unit) * 397 ^
         (familyName != null ? familyName.GetHashCode() : 0);
   }

   /// <summary>
   /// Formats with the current culture, so a size of 10.5 prints as 10,5 under a culture that uses
   /// a comma decimal separator.
   /// </summary>
   public override string ToString()
   {
      return string.Format(System.Globalization.CultureInfo.CurrentCulture, "[FONT: NAME={0}, EMSIZE={1}, UNIT={2}, CHARSET={3}, STYLE={4}]", new object[5] { familyName, size, unit, charset, style });
   }

   private bool IsEqualTo(FontSpec other)
   {
      // float.Equals treats two NaN sizes as equal, unlike ==; family names compare by string
      // value.
      return charset == other.charset && size.Equals(other.size) && style == other.style && unit == other.unit && familyName == other.familyName;
   }

   private void Initialize(string family, float size, FontCharset charset, GraphicsUnitKind unit, FontStyleFlags style)
   {
      if (family == null) {
         throw new ArgumentNullException("family");
      }

      // Rejects NaN, both infinities, zero and negatives, so 0.5f passes while 0f throws before
      // any field is assigned.
      if (float.IsNaN(size) || float.IsInfinity(size) || size <= 0f) {
         throw new ArgumentOutOfRangeException("size", "Value must be a finite number greater than zero.");
      }

      this.charset = charset;
      this.unit = unit;
      this.style = style;
      this.size = size;
      familyName = family;
   }
}
