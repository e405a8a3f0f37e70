/// <summary>
/// Wraps a StyleSet for retrieval, passing the source and 256 to its base.
/// </summary>
internal sealed class StyleAccessor : BitmapData2
{
   private StyleSet mStyle;

   public StyleAccessor(RandomSource doc, StyleSet style) : base(doc, 256)
   {
      mStyle = style;
   }

   public StyleSet GetStyle()
   {
      return mStyle;
   }
}
