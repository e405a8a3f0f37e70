/*
 * Reads attribute text and property values from an E6a element and turns them into numbers,
 * lengths, ri values and a bounds rectangle, falling back to a caller-supplied default when input
 * is absent or unusable. Parsing goes through two precompiled regexes: transform text is matched
 * function by function and folded into one ri, while length text is split into a number (group 1)
 * and a unit (group 9) that picks the conversion. Warnings go to the S6a context through r. The
 * two readonly regexes are the only shared state, so the methods can be called in any order.
 */
using ZenbeMex;
using System;
using System.Drawing;
using System.Text.RegularExpressions;

internal static class Y6a
{
  /// <summary>
  /// ExplicitCapture makes only named groups capture, so the numeric group indices used below count
  /// named groups only.
  /// </summary>
  private static readonly Regex TransformRegex = new Regex(iEb.i(-612554613), RegexOptions.ExplicitCapture);
  private static readonly Regex LengthRegex = new Regex(iEb.i(-612554549), RegexOptions.ExplicitCapture);

  internal static ri c(S6a context, E6a element, ri defaultValue) => Y6a.d(context, element, iEb.i(-612993573), defaultValue);

  /// <summary>
  /// Text rejected by VO.d yields the default unparsed, so an absent attribute never reaches the
  /// regex.
  /// </summary>
  internal static ri d(S6a context, E6a element, string name, ri defaultValue)
  {
    string input = element.xOa1RIf(name);
    return !VO.d(input) ? defaultValue : Y6a.ParseTransform(input, context);
  }

  /// <summary>
  /// With no context, the raw g value is used. For a property whose f().q().Zc() is not (oMa)5, g
  /// is used too. Otherwise the i value goes through context.K for the first two names or context.J
  /// for the other two, and any other name yields the default.
  /// </summary>
  internal static double e(S6a context, E6a element, string name, double defaultValue)
  {
    UIa property = element.da()[name];
    if (property == null)
      return defaultValue;
    if (context == null)
      return Y6a.GetDouble(element, name, defaultValue);
    if (property.f().q().Zc() != (oMa) 5)
    {
      double d1 = element.da().g(name);
      return !Fs.k(d1) ? d1 : defaultValue;
    }
    double num = element.da().i(name);
    if (Fs.k(num))
      return defaultValue;
    if (name == iEb.i(-612939506) || name == iEb.i(-612476429))
      return context.K(num);
    if (name == iEb.i(-612939402) || name == iEb.i(-612476544))
      return context.J(num);
    return defaultValue;
  }

  internal static string f(E6a element, string name, string defaultValue)
  {
    string input = element.xOa1RIf(name);
    return !VO.d(input) ? defaultValue : input;
  }

  internal static float g(S6a context, E6a element, string name, float defaultValue)
  {
    string input = element.xOa1RIf(name);
    return !VO.d(input) ? defaultValue : Y6a.ParseLength(input, context, element);
  }

  /// <summary>
  /// A unitless number passes only if Fs.j or Fs.C(num, 1.0) accepts it or it lies strictly between
  /// 0 and 1. The unit tested at 75 divides by 100 and sets isPercent, so 50 becomes 0.5. Every
  /// other unit returns the default, with a warning only for the seven units listed at 81.
  /// </summary>
  internal static float h(string text, S6a context, float defaultValue, out bool isPercent)
  {
    isPercent = false;
    if (text == null)
      return defaultValue;
    Match match = Y6a.LengthRegex.Match(text);
    if (!match.Success)
      return defaultValue;
    double num = Tf.ha(match.Groups[1].Value);
    string str = match.Groups[9].Value;
    // A number that fails to parse counts as 0 rather than NaN.
    if (double.IsNaN(num))
      num = 0.0;
    if (str.Length == 0)
    {
      if (Fs.j(num) || Fs.C(num, 1.0) || num > 0.0 && num < 1.0)
      {
        isPercent = false;
        return (float) num;
      }
      return defaultValue;
    }
    if (str == iEb.i(-612978616))
    {
      isPercent = true;
      num /= 100.0;
      return (float) num;
    }
    if (str == iEb.i(-612903649) || str == iEb.i(-612973146) || str == iEb.i(-613182445) || str == iEb.i(-612939574) || str == iEb.i(-612939565) || str == iEb.i(-613182440) || str == iEb.i(-613294587))
    {
      if (context != null)
        context.r(WarningType.UnexpectedContent, iEb.i(-612554640));
    }
    return defaultValue;
  }

  internal static void i(S6a context, E6a element)
  {
    element.na(Y6a.e(context, element, iEb.i(-612939506), 0.0));
    element.oa(Y6a.e(context, element, iEb.i(-612476429), 0.0));
    element.pa(Y6a.e(context, element, iEb.i(-612939402), 0.0));
    element.qa(Y6a.e(context, element, iEb.i(-612476544), 0.0));
    // ra and sa are set last, from the element's getters, after the four values above have been
    // stored.
    element.ra(Math.Max(element.ia(), element.ha()));
    element.sa(Math.Max(element.ka(), element.ja()));
  }

  internal static void j(E6a element)
  {
    string str = element.xOa1RIl(iEb.i(-613124550), (string) null);
    if (str == null)
      return;
    // Fewer than four numbers leaves the element unchanged, and numbers past the fourth are
    // ignored.
    float[] floatArray = C6a.a(str, true);
    if (floatArray.Length < 4)
      return;
    element.ua(new Z6a(floatArray[0], floatArray[1], floatArray[2], floatArray[3]));
  }

  /// <summary>
  /// The shared property and the named one are each passed through Fs.l with bounds 0 and 1 when
  /// Fs.k does not flag them. If both exist the smaller wins, if one exists it is used, and if
  /// neither exists the result is NaN.
  /// </summary>
  internal static float k(E6a element, string name)
  {
    double d1 = element.da().h(iEb.i(-612476724));
    bool flag1 = !Fs.k(d1);
    if (flag1)
      d1 = Fs.l(d1, 0.0, 1.0);
    double d2 = element.da().h(name);
    bool flag2 = !Fs.k(d2);
    if (flag2)
      d2 = Fs.l(d2, 0.0, 1.0);
    return flag1 & flag2 ? Math.Min((float) d2, (float) d1) : (flag2 ? (float) d2 : (flag1 ? (float) d1 : float.NaN));
  }

  /// <summary>
  /// A match on either of the two element values returns true before the parent is consulted. An
  /// element without a parent returns false.
  /// </summary>
  internal static bool l(E6a element)
  {
    string visibility = element.da().k(iEb.i(-612898640));
    if (string.Equals(visibility, iEb.i(-612898654), StringComparison.OrdinalIgnoreCase) || string.Equals(visibility, iEb.i(-612479159), StringComparison.OrdinalIgnoreCase))
      return true;
    E6a parent = element.Y();
    if (parent == null)
      return false;
    string parentValue = parent.xOa1RIl(iEb.i(-612982817), string.Empty);
    return string.Equals(parentValue, iEb.i(-613139939), StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Used by e when no context is given.
  /// </summary>
  private static double GetDouble(E6a element, string name, double defaultValue)
  {
    double d = element.da().g(name);
    return Fs.k(d) ? defaultValue : d;
  }

  /// <summary>
  /// Starts from a new ri and applies each matched function in turn. Group 1 holds the function
  /// name and group 2 its argument list.
  /// </summary>
  private static ri ParseTransform(string text, S6a context)
  {
    ri riVar = new ri();
    foreach (Match match in Y6a.TransformRegex.Matches(text))
    {
      string str = match.Groups[1].Value;
      float[] floatArray = C6a.a(match.Groups[2].Value, false);
      if (str == iEb.i(-613125556))
      {
        riVar.V(new ri(floatArray[0], floatArray[1], floatArray[2], floatArray[3], (float) Ag.e(floatArray[4]), (float) Ag.e(floatArray[5])), default (aEb));
      }
      else if (str == iEb.i(-613125701))
      {
        // The second argument is optional and defaults to 0.
        float x = (float) ConvertUtil.PixelToPoint((double) floatArray[0]);
        float y = (float) ConvertUtil.PixelToPoint((double) (floatArray.Length > 1 ? floatArray[1] : 0.0f));
        riVar.S(x, y, default (aEb));
      }
      else if (str == iEb.i(-613143634))
      {
        // A single argument is used for both parameters.
        riVar.R(floatArray[0], floatArray.Length > 1 ? floatArray[1] : floatArray[0], default (aEb));
      }
      else if (str == iEb.i(-613125717))
      {
        // With three arguments, S by the converted point comes before Q and S by the negated point
        // after it. Any other argument count skips the match.
        if (floatArray.Length == 1)
        {
          riVar.Q(floatArray[0], default (aEb));
        }
        else
        {
          if (floatArray.Length != 3)
            continue;
          float x1 = (float) ConvertUtil.PixelToPoint((double) floatArray[1]);
          float y1 = (float) ConvertUtil.PixelToPoint((double) floatArray[2]);
          riVar.S(x1, y1, default (aEb));
          riVar.Q(floatArray[0], default (aEb));
          riVar.S(-x1, -y1, default (aEb));
        }
      }
      else if (str == iEb.i(-612606965))
      {
        riVar.V(new ri(1f, 0.0f, (float) Math.Tan(Fs.d(floatArray[0])), 1f, 0.0f, 0.0f), default (aEb));
      }
      else if (str == iEb.i(-612606969))
      {
        riVar.V(new ri(1f, (float) Math.Tan(Fs.d(floatArray[0])), 0.0f, 1f, 0.0f, 0.0f), default (aEb));
      }
      else
      {
        // An unknown function name is reported, and the ri built so far is kept.
        context.r(WarningType.UnexpectedContent, string.Format(iEb.i(-612558928), (object) str));
      }
    }
    return riVar;
  }

  /// <summary>
  /// For example, the number 2 with the unit tested at 218 becomes 24. The unit at 240 keeps the
  /// number as is, and any unlisted unit, including none, goes through Ag.e.
  /// </summary>
  private static float ParseLength(string text, S6a context, E6a element)
  {
    if (text == null)
      return 0.0f;
    Match match = Y6a.LengthRegex.Match(text);
    if (!match.Success)
      return 0.0f;
    double num1 = Tf.ha(match.Groups[1].Value);
    string str1 = match.Groups[9].Value;
    if (double.IsNaN(num1))
      num1 = 0.0;
    if (str1 == iEb.i(-612939574))
    {
      num1 = Ag.f(num1);
    }
    else if (str1 == iEb.i(-612939565))
    {
      num1 = Ag.h(num1 * 10.0);
    }
    else if (str1 == iEb.i(-613182440))
    {
      num1 = Ag.h(num1);
    }
    else if (str1 == iEb.i(-613182445))
    {
      num1 *= 12.0;
    }
    else if (str1 == iEb.i(-613294587))
    {
      // This scaling is applied only when a context exists; without one the number is kept
      // unscaled.
      if (context != null)
      {
        double num2 = element.da().g(iEb.i(-612898678));
        num1 *= num2;
      }
    }
    else if (str1 == iEb.i(-612476356))
    {
      if (context != null)
        context.r(WarningType.MinorFormattingLoss, iEb.i(-612558849));
    }
    else if (str1 == iEb.i(-612978616))
    {
      if (context != null)
        context.r(WarningType.MinorFormattingLoss, iEb.i(-612559041));
    }
    else if (str1 != iEb.i(-612973146))
    {
      num1 = Ag.e(num1);
    }
    return (float) num1;
  }

  /// <summary>
  /// The measurer gets a fresh Vt filled by e from source, not source itself.
  /// </summary>
  internal static RectangleF p(Vt source)
  {
    Fv measurer = new Fv();
    Vt copy = new Vt();
    copy.e(source);
    return measurer.l(copy);
  }
}
