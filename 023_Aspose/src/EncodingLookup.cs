/*
 * Thin wrappers that resolve a text Encoding either by its name or by its numeric code page.
 */
using System.Text;

internal static class EncodingLookup
{
   public static Encoding GetEncodingByName(string name)
   {
      return Encoding.GetEncoding(name);
   }

   public static Encoding GetEncodingByCodePage(int codePage)
   {
      return Encoding.GetEncoding(codePage);
   }
}
