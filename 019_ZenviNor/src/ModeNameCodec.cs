/// <summary>
/// Converts the four Bound values to resource strings and back through nested equality checks;
/// Encode and TryParse use matching string ids per value, and unknown values or strings throw
/// ArgumentException.
/// </summary>
internal sealed class ModeNameCodec : EnumConverterBase<Bound>
{
   public override string Encode(Bound a)
   {
      switch (a)
      {
         case Bound.LOCAL_S:
            return ResourceStrings2.GetString(-923519523);
         case Bound.RECTANGULAR_TRIMMED_SURFACE:
            return ResourceStrings2.GetString(-923519582);
         case Bound.DEGENERATE_TOROIDAL_SURFACE:
            return ResourceStrings2.GetString(-923353367);
         case Bound.DERIVED_UNITS:
            return ResourceStrings2.GetString(-923353346);
      }

      throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
   }

   public override bool TryParse(string a, out Bound b)
   {
      // Comparison runs on the lowercased input, so a match needs the resource string in
      // lowercase; null input throws at ToLower.
      string o = a.ToLower();
      if (!(o == ResourceStrings2.GetString(-923519523)))
      {
         if (!(o == ResourceStrings2.GetString(-923519582)))
         {
            if (!(o == ResourceStrings2.GetString(-923353367)))
            {
               if (!(o == ResourceStrings2.GetString(-923353346)))
                  throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
               b = Bound.DERIVED_UNITS;
               return true;
            }

            b = Bound.DEGENERATE_TOROIDAL_SURFACE;
            return true;
         }

         b = Bound.RECTANGULAR_TRIMMED_SURFACE;
         return true;
      }

      b = Bound.LOCAL_S;
      return true;
   }
}
