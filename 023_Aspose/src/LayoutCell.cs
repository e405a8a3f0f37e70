/*
 * Stores one cell's layout data: line and column position, color, alignment, border, width,
 * height, a bounding rectangle, a label and a byte payload, each behind a plain getter and setter.
 * Equality requires the same runtime type, a true result from the base comparison d, and matching
 * values for every field except the payload. GetHashCode mixes the base hash with those same
 * fields.
 */
using System;

internal sealed class LayoutCell : WrapperBase2
{
   private int line;

   private int column;

   private uint color;

   private AlignmentKind alignment;

   private BorderStyle border;

   private float width;
   private float height;

   private BoundingRect brush;

   private string label;

   private byte[] payload;

   public int GetLine()
   {
      return line;
   }

   public void SetLine(int value)
   {
      line = value;
   }

   public int GetColumn()
   {
      return column;
   }

   public void SetColumn(int value)
   {
      column = value;
   }

   public uint GetColor()
   {
      return color;
   }

   public void SetColor(uint value)
   {
      color = value;
   }

   public AlignmentKind GetAlignment()
   {
      return alignment;
   }

   public void SetAlignment(AlignmentKind value)
   {
      alignment = value;
   }

   public BorderStyle GetBorder()
   {
      return border;
   }

   public void SetBorder(BorderStyle value)
   {
      border = value;
   }

   public float GetWidth()
   {
      return width;
   }

   public void SetWidth(float value)
   {
      width = value;
   }

   public float GetHeight()
   {
      return height;
   }

   public void SetHeight(float value)
   {
      height = value;
   }

   public BoundingRect GetBrush()
   {
      return brush;
   }

   public void SetBrush(BoundingRect value)
   {
      brush = value;
   }

   public string GetLabel()
   {
      return label;
   }

   public void SetLabel(string value)
   {
      label = value;
   }

   public byte[] GetPayload()
   {
      return payload;
   }

   public void SetPayload(byte[] value)
   {
      payload = value;
   }

   public LayoutCell(ReadContext context) : base(context)
   {
   }

   /// <summary>
   /// Floats go through Equals, so two NaN widths match where == would not; brush and label use
   /// static Equals, so two nulls count as equal.
   /// </summary>
   protected bool IsEqualTo(LayoutCell other)
   {
      return base.d(other) && line == other.line && column == other.column && color == other.color && alignment == other.alignment && border == other.border && width.Equals(other.width) && height.Equals(other.height) && object.Equals(brush, other.brush) && string.Equals(label, other.label);
   }

   public override bool Equals(object obj)
   {
      if (obj == null) {
         return false;
      }

      if (object.ReferenceEquals(this, obj)) {
         return true;
      }

      if (obj.GetType() != GetType()) {
         return false;
      }

      return IsEqualTo((LayoutCell)obj);
   }

   public override int GetHashCode()
   {
      // Each step multiplies by 397 and XORs in the next field; in an unchecked context a color
      // above int.MaxValue turns negative, and a null brush or label adds 0. The payload is left
      // out, as in IsEqualTo, so cells that differ only in payload compare and hash alike.
      return ((((((((base.GetHashCode() * 397 ^ line) * 397 ^ column) * 397 ^ (int)color) * 397 ^ (int)alignment) * 397 ^
         (int)border) * 397 ^ width.GetHashCode()) * 397 ^ height.GetHashCode()) * 397 ^ (brush != null ? brush.GetHashCode() : 0)) * 397 ^ (label != null ? label.GetHashCode() : 0);
   }
}
