/*
 * Base for form-field annotations written onto a page. Draw writes one entry block: fixed entries,
 * the page reference, the field kind, a rectangle whose Y is measured from page.aryf(), optional
 * flags and the field name. It then calls the subclass's WriteBody, closes the block and footer,
 * and calls WriteFooter. The protected static helpers write appearance operators to a
 * PostScriptWriter. WriteFontReference returns the resolved face, so a caller can pass it to
 * WriteNamedResource.
 */
using System.Drawing;

internal abstract class FormFieldAnnotation : ContentBlock
{
   private readonly System.Drawing.PointF location = System.Drawing.PointF.Empty;
   private readonly string fieldName;
   private readonly bool editable = true;
   /// <summary>
   /// Draw ORs bits into this field, and nothing clears them, so they persist across repeated Draw
   /// calls.
   /// </summary>
   private int flags;
   private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
   protected readonly Page2 page;

   protected abstract FieldKind GetFieldType();
   [PortingFlag(true)]
   protected abstract void WriteBody(IndexTableWriter output);
   [PortingFlag(true)]
   protected abstract void WriteFooter(IndexTableWriter output);

   protected FormFieldAnnotation(Page2 parentPage, Aspose.Rendering.GarmenixFormField field) : base(parentPage.GetContext())
   {
      // The name combines field.dpqh() with this annotation's GetId() through a format string.
      this.fieldName = string.Format(StringTable.GetString(1522869986), field.dpqh(), this.GetId());
      this.location = field.dpqf();
      this.editable = field.dpqj();
      this.bounds = field.dppk();
      this.page = parentPage;
   }

   public override void Draw(IndexTableWriter output)
   {
      // The encryptor is set before any entry of this block is written.
      output.SetEncryptor(this.GetLinkedObject());
      output.WriteEntry(this);
      output.WriteBeginBlock();
      output.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522540645));
      output.WriteEntry(StringTable.GetString(1522540648), StringTable.GetString(1522540633));
      output.WriteEntry(StringTable.GetString(1522540623), this.page.GetIdText());
      output.WriteEntry(StringTable.GetString(1522540598), FlagConverter.FieldKindToName(this.GetFieldType()));
      output.WriteEntry(StringTable.GetString(1522540600), 4);
      // Y is turned into page.aryf() minus bounds.Y. For example, aryf() 792 and Y 100 give 692,
      // while X, width and height pass through unchanged.
      System.Drawing.RectangleF rect = new System.Drawing.RectangleF(this.bounds.X, this.page.aryf() - this.bounds.Y, this.bounds.Width, this.bounds.Height);
      output.WriteEntry(StringTable.GetString(1522540579), rect);
      this.flags |= this.GetFlagBits();
      // The flags entry is written only when some bit is set, so an editable field with no
      // subclass bits has no flags entry.
      if (this.HasFlags())
      {
         output.WriteEntry(StringTable.GetString(1522540567), this.flags);
      }
      output.WriteNameValue(StringTable.GetString(1522540569), this.fieldName);
      // The subclass body goes inside the block, after the name. The subclass footer comes after
      // the shared footer.
      WriteBody(output);
      output.WriteEndBlock();
      output.WriteFooter();
      WriteFooter(output);
   }

   /// <summary>
   /// Subclasses may override this to add bits. The base contributes 1 only for a non-editable
   /// field.
   /// </summary>
   protected virtual int GetFlagBits()
   {
      return !this.editable ? 1 : 0;
   }

   protected string BuildDefaultAppearance(TextFont font, ArgbColor color)
   {
      FontFaceBase face = this.Context.GetBufferResource().acmt(font);
      return string.Format(StringTable.GetString(1522540544), PostScriptWriter.ColorToText(color), face.GetDescription(), PostScriptWriter.FormatFloat(font.GetSize()));
   }

   /// <summary>
   /// Writes the rectangle, then a second set of values inset from it. For a rect of X 0, Y 0,
   /// width 100 and height 20, the values are 0, 0, 100, 20, then 1, 1, 98, 18.
   /// </summary>
   protected static void WriteBorderRectangles(PostScriptWriter output, System.Drawing.RectangleF rect)
   {
      output.Write(StringTable.GetString(1522540794));
      output.Write(rect.Left);
      output.WriteNewLine();
      output.Write(rect.Top);
      output.WriteNewLine();
      output.Write(rect.Right);
      output.WriteNewLine();
      output.Write(rect.Bottom);
      output.Write(StringTable.GetString(1522540783));
      output.Write(StringTable.GetString(1522540754));
      output.Write(rect.Left + 1);
      output.WriteNewLine();
      output.Write(rect.Top + 1);
      output.WriteNewLine();
      output.Write(rect.Right - 2);
      output.WriteNewLine();
      output.Write(rect.Bottom - 2);
      output.Write(StringTable.GetString(1522540783));
   }

   protected static void WriteOpenMarker(PostScriptWriter output)
   {
      output.Write(StringTable.GetString(1522540743));
   }

   protected static void WriteCloseMarker(PostScriptWriter output)
   {
      output.Write(StringTable.GetString(1522540710));
   }

   protected static void WriteFillColor(PostScriptWriter output, ArgbColor color)
   {
      output.Write(PostScriptWriter.ColorToText(color));
      output.Write(StringTable.GetString(1522540697));
   }

   /// <summary>
   /// The face is resolved through the context's buffer resource, the same way
   /// BuildDefaultAppearance does it.
   /// </summary>
   protected FontFaceBase WriteFontReference(PostScriptWriter output, TextFont font)
   {
      output.Write(StringTable.GetString(1522870010));
      FontFaceBase face = this.Context.GetBufferResource().acmt(font);
      output.Write(face.GetDescription());
      output.WriteNewLine();
      output.Write(font.GetSize());
      output.Write(StringTable.GetString(1522540674));
      return face;
   }

   protected static void WriteLineWidth(PostScriptWriter output, float width)
   {
      output.Write(StringTable.GetString(1522541431));
      output.Write(width);
      output.Write(StringTable.GetString(1522541414));
   }

   protected static void WritePoint(PostScriptWriter output, float x, float y)
   {
      output.WriteNewLine();
      output.Write(x);
      output.WriteNewLine();
      output.Write(y);
      output.Write(StringTable.GetString(1522541419));
   }

   /// <summary>
   /// A TextLayoutFont maps the text through TryMapText. Any other face is cast to
   /// TrackingTextFormatter, which marks the characters and writes the text raw. A face of neither
   /// type fails that cast.
   /// </summary>
   protected static void WriteNamedResource(PostScriptWriter output, string text, FontFaceBase face)
   {
      TextLayoutFont layoutFont = face as TextLayoutFont;
      if (layoutFont != null)
      {
         WriteNamedResource(output, text, layoutFont);
         return;
      }
      WriteNamedResource(output, text, (TrackingTextFormatter)face);
   }

   protected static void WriteNamedResource(PostScriptWriter output, string text, TextLayoutFont font)
   {
      output.Write(StringTable.GetString(1522931819));
      font.TryMapText(text, output);
      output.Write(StringTable.GetString(1522541404));
   }

   protected static void WriteNamedResource(PostScriptWriter output, string text, TrackingTextFormatter formatter)
   {
      output.Write(StringTable.GetString(1522931819));
      formatter.MarkCharacters(text);
      output.Write(text);
      output.Write(StringTable.GetString(1522541404));
   }

   private bool HasFlags()
   {
      return this.flags != 0;
   }

   internal System.Drawing.PointF GetLocation()
   {
      return this.location;
   }

   internal string GetFieldName()
   {
      return this.fieldName;
   }

   internal System.Drawing.RectangleF GetBounds()
   {
      return this.bounds;
   }

   internal void SetBounds(System.Drawing.RectangleF value)
   {
      this.bounds = value;
   }

   internal Page2 GetPage()
   {
      return this.page;
   }
}
