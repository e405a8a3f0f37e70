/// <summary>
/// Converts the three DetailLevel values to resource strings and back; Encode and TryParse use the
/// same three string ids, and any other value or string throws ArgumentException.
/// </summary>
internal sealed class DetailNameCodec : EnumConverterBase<DetailLevel>
{
   public override string Encode(DetailLevel a)
   {
      switch (a)
      {
         case DetailLevel.DivergingFigures:
            return ResourceStrings2.GetString(-923514733);
         case DetailLevel.Fibre:
            return ResourceStrings2.GetString(-923514769);
         case DetailLevel.Ridges:
            return ResourceStrings2.GetString(-923514755);
      }

      throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
   }

   public override bool TryParse(string a, out DetailLevel b)
   {
      // Input is lowercased before comparison, so parsing matches only when the stored resource
      // string is itself lowercase; a null input throws at ToLower.
      string o = a.ToLower();
      if (!(o == ResourceStrings2.GetString(-923514733)))
      {
         if (!(o == ResourceStrings2.GetString(-923514769)))
         {
            if (!(o == ResourceStrings2.GetString(-923514755)))
               throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
            b = DetailLevel.Ridges;
            return true;
         }

         b = DetailLevel.Fibre;
         return true;
      }

      b = DetailLevel.DivergingFigures;
      return true;
   }
}
