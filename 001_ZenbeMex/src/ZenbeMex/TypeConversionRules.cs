/*
 * Decides whether one Argument2 can be assigned, bound, converted or matched to another. It
 * combines a context check, a type comparison through AccessorRules.cxmr and a primitive widening
 * table keyed by TypeCode. IsAssignable tries cxmr in both directions before falling back to
 * interface rules. IsBindable admits integer constants that fit the target range, and the
 * reference and implicit checks go through IsAssignableCore.
 */
namespace ZenbeMex
{
  internal sealed class TypeConversionRules
  {
    /// <summary>
    /// Holds only static members; the private constructor prevents instances being created outside
    /// the class.
    /// </summary>
    private TypeConversionRules()
    {
    }

        internal static bool IsAssignable(Argument2 source, Argument2 target)
    {
      // When source.atzx() holds, the answer rests on target.bllw() alone.
      if (source.atzx())
        return target.bllw();
      if (source.blma() && target.blma())
        return true;
      if (!TypeConversionRules.ContextsMatch(source, target))
        return false;
      // Forward is tried first, then reverse. A Convertible result in either direction returns
      // true, and after that a NotConvertible in either direction returns false.
      uss forward = TypeConversionRules.CompareTypes(source, target, true);
      if (forward == uss.Convertible)
        return true;
      uss backward = TypeConversionRules.CompareTypes(target, source, true);
      if (backward == uss.Convertible)
        return true;
      if (forward == uss.NotConvertible || backward == uss.NotConvertible)
        return false;
      // Reached only when neither direction gave Convertible or NotConvertible. Two interfaces
      // pass, as does one interface paired with a type for which AccessorRules.cxms is false.
      bool isInterface1 = source.bllp().IsInterface;
      bool isInterface2 = target.bllp().IsInterface;
      if (isInterface1 && isInterface2)
        return true;
      return isInterface1 && !AccessorRules.cxms(target.bllp()) || isInterface2 && !AccessorRules.cxms(source.bllp());
    }

        /// <summary>
        /// The second call swaps the arguments and sets reversed, so types are compared from target
        /// to source while contexts are still checked in the caller's order.
        /// </summary>
        internal static bool IsImplicitlyConvertible(Argument2 source, Argument2 target) => TypeConversionRules.IsReferenceCompatible(source, target) || TypeConversionRules.IsAssignableCore(target, source, true);

        internal static bool IsBindable(Argument2 source, Argument2 target)
    {
      if (source.atzx())
        return target.bllw();
      if (source.blmc() && target.bllv())
        return true;
      return TypeConversionRules.IsConstantInRange(source, target) || TypeConversionRules.IsReferenceCompatible(source, target);
    }

    /// <summary>
    /// Example: an Int32 constant of 300 fits Int16 but not Byte, -1 fits no unsigned target, and
    /// an Int64 constant fits UInt64 only when it is not negative. Other source codes give false.
    /// </summary>
    private static bool IsConstantInRange(Argument2 source, Argument2 target)
    {
      if (!source.atzy())
        return false;
      if (source.bllr() == System.TypeCode.Int64 && target.bllr() == System.TypeCode.UInt64)
        return (long) source.atzz() >= 0L;
      if (source.bllr() != System.TypeCode.Int32)
        return false;
      int num = (int) source.atzz();
      switch (target.bllr())
      {
        case System.TypeCode.Byte:
          return num >= 0 && num <= (int) byte.MaxValue;
        case System.TypeCode.Int16:
          return num >= (int) short.MinValue && num <= (int) short.MaxValue;
        case System.TypeCode.SByte:
          return num >= (int) sbyte.MinValue && num <= (int) sbyte.MaxValue;
        case System.TypeCode.UInt16:
          return num >= 0 && num <= (int) ushort.MaxValue;
        case System.TypeCode.UInt32:
        case System.TypeCode.UInt64:
          return num >= 0;
        default:
          return false;
      }
    }

        internal static bool IsReferenceCompatible(Argument2 source, Argument2 target) => TypeConversionRules.IsAssignableCore(source, target, false);

    private static bool IsAssignableCore(Argument2 source, Argument2 target, bool reversed)
    {
      if (source.bllt() && target.bllx())
        return false;
      // When both sides are blma and neither is bllv, only the TypeCode table decides.
      if (!source.bllv() && !target.bllv() && source.blma() && target.blma())
        return TypeConversionRules.IsAssignable(source.bllr(), target.bllr());
      Argument2 first = reversed ? target : source;
      Argument2 second = reversed ? source : target;
      return TypeConversionRules.ContextsMatch(first, second) && TypeConversionRules.CompareTypes(source, target, true) == uss.Convertible;
    }

        internal static bool IsExactMatch(Argument2 source, Argument2 target)
    {
      if (source.atzx())
        return target.bllw();
      if (source.bllu() || target.bllu())
        return source.bllp() == target.bllp();
      if (!TypeConversionRules.ContextsMatch(source, target))
        return false;
      return TypeConversionRules.CompareTypes(source, target, false) == uss.Convertible;
    }

    /// <summary>
    /// The target accepts any source context when its own aezt() is null.
    /// </summary>
    private static bool ContextsMatch(Argument2 source, Argument2 target) => source.aezt() == target.aezt() || target.aezt() == (object) null;

    private static uss CompareTypes(Argument2 source, Argument2 target, bool useDeclaredType)
    {
      System.Type type1 = useDeclaredType ? source.bllq() : source.bllp();
      System.Type type2 = useDeclaredType ? target.bllq() : target.bllp();
      return AccessorRules.cxmr(type1, source.aezu(), type2, target.aezu());
    }

    /// <summary>
    /// The ranges rely on TypeCode's numeric order: Char 4, SByte 5, Byte 6, Int16 7, UInt16 8,
    /// Int32 9, UInt32 10, Int64 11, UInt64 12, Single 13, Double 14, Decimal 15. For example, Byte
    /// accepts Int16 through Decimal, UInt16 included, while Int16 accepts only Int32, Int64,
    /// Single, Double and Decimal.
    /// </summary>
    internal static bool IsAssignable(System.TypeCode source, System.TypeCode target)
    {
      if (source == target)
        return true;
      switch (source)
      {
        case System.TypeCode.Char:
          return target >= System.TypeCode.UInt16 && target <= System.TypeCode.Decimal;
        case System.TypeCode.Byte:
          return target >= System.TypeCode.Int16 && target <= System.TypeCode.Decimal;
        case System.TypeCode.Int16:
          return target == System.TypeCode.Int32 || target == System.TypeCode.Int64 || target >= System.TypeCode.Single && target <= System.TypeCode.Decimal;
        case System.TypeCode.Int32:
          return target == System.TypeCode.Int64 || target >= System.TypeCode.Single && target <= System.TypeCode.Decimal;
        case System.TypeCode.Int64:
          return target >= System.TypeCode.Single && target <= System.TypeCode.Decimal;
        case System.TypeCode.Single:
          return target == System.TypeCode.Double;
        case System.TypeCode.SByte:
          return target == System.TypeCode.Int16 || target == System.TypeCode.Int32 || target == System.TypeCode.Int64 || target >= System.TypeCode.Single && target <= System.TypeCode.Decimal;
        case System.TypeCode.UInt16:
          return target >= System.TypeCode.Int32 && target <= System.TypeCode.Decimal;
        case System.TypeCode.UInt32:
          return target >= System.TypeCode.Int64 && target <= System.TypeCode.Decimal;
        case System.TypeCode.UInt64:
          return target >= System.TypeCode.Single && target <= System.TypeCode.Decimal;
        default:
          return false;
      }
    }
  }
}
