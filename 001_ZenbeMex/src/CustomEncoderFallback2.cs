/*
 * Provides an encoder fallback that hands out CharEscapeFallbackBuffer instances.
 * WithCustomFallback clones an encoding and attaches this fallback, so the caller's encoding keeps
 * its own fallback.
 */
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

[ComVisible(false)]
internal sealed class CustomEncoderFallback2 : System.Text.EncoderFallback
{
   public CustomEncoderFallback2()
   {
   }

   public override System.Text.EncoderFallbackBuffer CreateFallbackBuffer()
   {
      return new CharEscapeFallbackBuffer();
   }

   public override int MaxCharCount
   {
      get
      {
         // This is the upper bound on characters the fallback buffer may emit for one unencodable
         // character.
         return 10;
      }
   }

   public static System.Text.Encoding WithCustomFallback(System.Text.Encoding encoding)
   {
      System.Text.Encoding copy;

      copy = (System.Text.Encoding) encoding.Clone();
      copy.EncoderFallback = new CustomEncoderFallback2();

      return copy;
   }
}
