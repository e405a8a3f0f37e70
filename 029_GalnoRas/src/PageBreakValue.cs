/*
 * Represents a page break keyword as a one-byte code with ten predefined instances, maps each code
 * to keyword text for output, and parses text back into a value. Equality, hashing and both
 * operators compare the code alone. Both Serialize overloads write KeywordText under a fixed
 * property name through MarkupWriter.
 */
using System;

using System.IO;


internal  struct PageBreakValue:ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<PageBreakValue>
{public const string Name ="page-break-before";
/// <summary>
/// Codes 0 to 9 match the static instances in order. Other codes cannot be built outside this
/// struct; default(PageBreakValue) holds 0 and so equals Auto.
/// </summary>
private readonly byte _value;
private PageBreakValue(byte value)
{
this._value=value;}

public static readonly PageBreakValue Auto= new PageBreakValue(0);
public  static readonly PageBreakValue Left= new PageBreakValue(1);
public  static readonly PageBreakValue Right= new PageBreakValue(2);
public  static readonly PageBreakValue Recto= new PageBreakValue(3);
public  static readonly PageBreakValue Verso= new PageBreakValue(4);
public  static readonly PageBreakValue Column= new PageBreakValue(5);
public  static readonly PageBreakValue Always= new PageBreakValue(6);
public  static readonly PageBreakValue Avoid= new PageBreakValue(7);
public  static readonly PageBreakValue Page= new PageBreakValue(8);
public  static readonly PageBreakValue Region= new PageBreakValue(9);
public string PropertyName()
{return StringTable.Lookup(678574302);}
public bool HasContent()
{return  false;}
public ValueKind2 ValueCategory()
{return  ValueKind2.Keyword;}
public bool IsAutoValue()
{return  _value == 0;}
/// <summary>
/// Only codes 7 to 9, which are Avoid, Page and Region, count as keywords, so Always, for example,
/// gives false.
/// </summary>
public bool IsKeyword()
{return  _value >= 7 && _value <= 9;}
public string KeywordText()
    {switch(_value )
    {case 0: return StringTable.Lookup(678474246);
        case 1: return StringTable.Lookup(678583400);
        case 2: return StringTable.Lookup(678583419);
        case 3: return StringTable.Lookup(678464290);
        case 4: return StringTable.Lookup(678464462);
        case 5: return StringTable.Lookup(678583415);
        case 6: return StringTable.Lookup(678583363);
        case 7: return StringTable.Lookup(678468093);
        case 8: return StringTable.Lookup(678468047);
        case 9: return StringTable.Lookup(678467897);
        // Codes above 9 have no text; the private constructor limits the shown instances to the
        // range 0 to 9.
        default: throw  new InvalidOperationException(string.Format(StringTable.Lookup(678560055) ,this._value ));
    }
}

public string Serialize(LayoutState provider)
{ return MarkupWriter.RenderTag(StringTable.Lookup(678574302), KeywordText(), provider);}

public void Serialize(LayoutState provider, TextWriter writer)
  { MarkupWriter.WriteTag(StringTable.Lookup(678574302), KeywordText(), provider, writer);}
  
public bool Equals(PageBreakValue other)
{ return this._value == other._value; }

/// <summary>
/// Routes through the object overload, so a boxed PageBreakValue compares by code and any other
/// node type gives false.
/// </summary>
bool IEquatable<ITextNode>.Equals(ITextNode other)
{ return  this.Equals ((object)other);}

public  override  bool Equals(object obj)
{ 

    if (ReferenceEquals(null, obj)){return false;}
    return obj is PageBreakValue && this.Equals((PageBreakValue)obj);
 }

 public  override  int GetHashCode()
 {
    return  this._value.GetHashCode();

 }

public static bool operator ==(PageBreakValue lhs,PageBreakValue rhs)
{return    lhs.Equals(rhs);}
public static  bool operator !=(PageBreakValue lhs,PageBreakValue rhs )
{return  !lhs.Equals(rhs);}
/// <summary>
/// Compares the text case-insensitively with the texts of codes 0 to 6 only, so Avoid, Page and
/// Region are never returned. Unknown text and null both yield null.
/// </summary>
public static PageBreakValue? TryFromKeyword(string keyword)
{ if (StringTable.Lookup(678474246).Equals(keyword,StringComparison.OrdinalIgnoreCase))
{return   Auto ;}
if( StringTable.Lookup(678583400).Equals(keyword,StringComparison.OrdinalIgnoreCase))
{ return Left;}
  if(StringTable.Lookup(678583419).Equals(keyword,StringComparison.OrdinalIgnoreCase))
{return   Right ;}
   if(StringTable.Lookup(678464290).Equals(keyword,StringComparison.OrdinalIgnoreCase))
{ return Recto;}
    if(StringTable.Lookup(678464462).Equals(keyword,StringComparison.OrdinalIgnoreCase))
{return   Verso ;}
    if( StringTable.Lookup(678583415).Equals(keyword,StringComparison.OrdinalIgnoreCase))
{ return Column;}
   if(StringTable.Lookup(678583363).Equals(keyword,StringComparison.OrdinalIgnoreCase))
{return Always;}
return null;}
}
