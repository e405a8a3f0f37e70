/*
 * Declares the contract for resolvers that report a name, a kind and whether an empty value is
 * allowed, and that build expression or root values. ResolveFont uses the given initial value and
 * falls back to CreateRoot. The protected helpers wrap ErrorFactory calls, test value codes and
 * widen lists to four items for subclasses.
 */
using System.Collections.Generic;

internal abstract class BaseFontResolver
{
  public abstract string GetName();

  public abstract CssProperty GetKind();

  public abstract bool IsEmptyAllowed();

  public abstract ValueBase CreateExpression(Context2 p0, ParseContext p1);

  public abstract ValueBase CreateRoot();

  public virtual ValueBase ResolveFont(
    IDocumentContainer container,
    ParseContext context,
    string location,
    ItemTable items,
    ValueBase initial,
    int index)
  {
    return initial != null ? initial : this.CreateRoot();
  }

  protected DecodeException2 CreateFontByName(string value) => ErrorFactory.CreateNameError(value);

  protected DecodeException2 CreateFontByCode(short value) => ErrorFactory.CreateShortError(value);

  protected DecodeException2 CreateFontFromObject(Context2 value) => ErrorFactory.CreateTypeError(value.ToString());

  protected DecodeException2 CreateFontFromString(string value) => ErrorFactory.CreateTypeError(value);

  protected DecodeException2 CreateFontFromKey(string value) => ErrorFactory.CreateRangeError(value);

  /// <summary>
  /// The &amp;&amp; stops before the cast to LineStyleBase unless GetCode() is 1, so values with
  /// other codes never reach the cast.
  /// </summary>
  protected bool IsMatchingType(ValueBase value) => value.GetCode() == (byte) 1 && ((LineStyleBase) value).GetCode2() == (short) 23;

  protected bool IsMatchingTypeCode(ValueBase value, short code)
  {
    return value.GetCode() == (byte) 1 && ((LineStyleBase) value).GetCode2() == code;
  }

  /// <summary>
  /// Widens a list of one to three items to four: a gives a,a,a,a; a,b gives a,b,a,b; a,b,c gives
  /// a,b,c,b. Four items copy unchanged, zero items give four defaults, and list or array input
  /// with more than four items makes CopyTo throw.
  /// </summary>
  protected static IList<T> EnsureFourItems<T>(IList<T> values)
  {
    T[] result = new T[4];
    values.CopyTo(result, 0);
    switch (values.Count)
    {
      case 1:
        result[1] = result[2] = result[3] = values[0];
        break;
      case 2:
        result[2] = values[0];
        result[3] = values[1];
        break;
      case 3:
        result[3] = values[1];
        break;
    }
    return (IList<T>) result;
  }
}
