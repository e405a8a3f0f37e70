/// <summary>
/// Converts the twelve ImageKind2 values to resource strings and back. Encode switches over the
/// values, while TryParse finds the same strings by a hash of the lowercased input, each hash
/// constant paired with the string id that Encode uses for the same value. Both directions throw
/// ArgumentException when nothing matches, each with its own message id.
/// </summary>
internal sealed class KindNameCodec : EnumConverterBase<ImageKind2>
{
   public override string Encode(ImageKind2 a)
   {
      switch (a)
      {
         case ImageKind2.AllKinematicPairsActuated:
            return ResourceStrings2.GetString(-923524676);
         case ImageKind2.AllKinematicPairsMechanicalConstraint:
            return ResourceStrings2.GetString(-923524366);
         case ImageKind2.ComplexScalar:
            return ResourceStrings2.GetString(-923523240);
         case ImageKind2.Dimensionless:
            return ResourceStrings2.GetString(-923523288);
         case ImageKind2.LengthUnit:
            return ResourceStrings2.GetString(-923524860);
         case ImageKind2.MassUnit:
            return ResourceStrings2.GetString(-923524845);
         case ImageKind2.NamedUnit:
            return ResourceStrings2.GetString(-923524810);
         case ImageKind2.PlaneAngleUnit:
            return ResourceStrings2.GetString(-923524379);
         case ImageKind2.SiPrefix:
            return ResourceStrings2.GetString(-923524760);
         case ImageKind2.SiUnitName:
            return ResourceStrings2.GetString(-923524742);
         case ImageKind2.TimeUnit:
            return ResourceStrings2.GetString(-923524772);
         case ImageKind2.DerivedUnit:
            return ResourceStrings2.GetString(-923524705);
      }

      // Reached for any ImageKind2 value without a case, including integers cast to the enum
      // outside the twelve named values.
      throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
   }

   public override bool TryParse(string a, out ImageKind2 b)
   {
      // Lowercasing lets mixed-case input match, provided the resource string is stored in
      // lowercase; a null input throws here.
      string o = a.ToLower();
      // The hash only narrows the search to one case; the string comparison inside that case makes
      // the final decision, so two strings sharing a hash cannot be confused.
      uint g = Fnv1aHasher2.ComputeFnvHash(o);
      switch (g)
      {
         // Each case constant must equal the hash of its resource string; changing a string
         // without updating its constant makes that value unparseable.
         case 456775825U:
            // A hash hit with a different string breaks out of the switch and ends at the throw
            // below.
            if (o == ResourceStrings2.GetString(-923524379))
            {
               b = ImageKind2.PlaneAngleUnit;
               return true;
            }

            break;
         case 1936619948U:
            if (o == ResourceStrings2.GetString(-923524810))
            {
               b = ImageKind2.NamedUnit;
               return true;
            }

            break;
         case 2453644182U:
            if (o == ResourceStrings2.GetString(-923524676))
            {
               b = ImageKind2.AllKinematicPairsActuated;
               return true;
            }

            break;
         case 2614599796U:
            if (o == ResourceStrings2.GetString(-923524705))
            {
               b = ImageKind2.DerivedUnit;
               return true;
            }

            break;
         case 2633862190U:
            if (o == ResourceStrings2.GetString(-923523288))
            {
               b = ImageKind2.Dimensionless;
               return true;
            }

            break;
         case 3243256581U:
            if (o == ResourceStrings2.GetString(-923524772))
            {
               b = ImageKind2.TimeUnit;
               return true;
            }

            break;
         case 3380782872U:
            if (o == ResourceStrings2.GetString(-923524742))
            {
               b = ImageKind2.SiUnitName;
               return true;
            }

            break;
         case 3709465946U:
            if (o == ResourceStrings2.GetString(-923524760))
            {
               b = ImageKind2.SiPrefix;
               return true;
            }

            break;
         case 3789909037U:
            if (o == ResourceStrings2.GetString(-923523240))
            {
               b = ImageKind2.ComplexScalar;
               return true;
            }

            break;
         case 4158381342U:
            if (o == ResourceStrings2.GetString(-923524860))
            {
               b = ImageKind2.LengthUnit;
               return true;
            }

            break;
         case 4216133388U:
            if (o == ResourceStrings2.GetString(-923524366))
            {
               b = ImageKind2.AllKinematicPairsMechanicalConstraint;
               return true;
            }

            break;
         case 4259422215U:
            if (o == ResourceStrings2.GetString(-923524845))
            {
               b = ImageKind2.MassUnit;
               return true;
            }

            break;
      }

      // TryParse never returns false: any input without both a hash and a string match throws
      // here, so callers wanting a soft failure must catch the exception.
      throw new System.ArgumentException(ResourceStrings2.GetString(-923431729));
   }
}
