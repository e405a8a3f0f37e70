/*
 * Represents a color property value that is either a plain color or one of three keyword codes,
 * with a byte code where zero means the color field holds the value. That code drives every query:
 * the auto and default checks and GetValue consult the color only when the code is zero, and
 * KeywordText turns the code into text. The Serialize overloads write that text under PropertyName
 * through MarkupWriter, and equality compares runtime type, code and color.
 */
using System;




using System.IO;
using System.Linq;

internal  abstract  partial class CssValueBase:ITextNode,ITextSerializer, IEquatable<ITextNode>
{
    /// <summary>
    /// Zero means no keyword, so the color field carries the value; codes 1 to 3 each select a
    /// keyword text.
    /// </summary>
    private readonly byte _keywordCode;
    private  readonly CssColor _color;
    protected CssValueBase()
{ _keywordCode=0;_color=CssColor.CurrentColor2;}
protected CssValueBase(byte  size)
{_keywordCode=size;_color=CssColor.CurrentColor2;}
protected CssValueBase(CssColor  keywords)
{ _keywordCode=0; _color=keywords; }
    public bool  HasContent()
    { return  false;}
public ValueKind2 ValueCategory()
{    return  ValueKind2.Color;}
public bool IsAutoValue()
{
if(_keywordCode==0)
{return  _color.IsAutomatic();}
return false;
}
    public bool   HasKeyword()
{return  _keywordCode > 0;}
public   bool IsDefaultValue()
{
if(_keywordCode==0)
{return   _color.IsInherit() ;}
return false;
}
    /// <summary>
    /// Valid only when no keyword is set; with a keyword code the color field just holds the
    /// default set in the constructor, so asking for it throws.
    /// </summary>
    public   CssColor GetValue ()
{
    if(!HasKeyword()){
return  _color ;}
throw  new  InvalidOperationException (StringTable.Lookup(678578498)) ;
  }
    /// <summary>
    /// Codes 1 to 3 map to fixed texts, and any larger code throws with both the code and the color
    /// in the message.
    /// </summary>
    public string  KeywordText()
    { switch (_keywordCode){case  0: return  _color.ToString(); case 1: return  StringTable.Lookup(678468093);case 2: return  StringTable.Lookup(678468047);case 3: return  StringTable.Lookup(678467897); default: throw  new  InvalidOperationException (string.Format(StringTable.Lookup(678578363) , _keywordCode,_color.ToString()  ));} }
    public  override  string  ToString()
    {
return  KeywordText ();
}

public  string  Serialize (LayoutState provider)
{   return  MarkupWriter.RenderTag(PropertyName(),KeywordText(),provider);}
public void  Serialize(LayoutState provider ,TextWriter writer )
{MarkupWriter.WriteTag(PropertyName(),KeywordText(),provider, writer );}
 public  bool Equals(ITextNode other)
{ return AreEqualObject (this, other) ;}
   
 public override bool Equals(object  other)
{   return  AreEqualObject (this, other);}

protected static  bool AreEqualObject(CssValueBase  lhs, object other)
{ if (!( other is CssValueBase))
{ return    false;}
    return   AreEqualValues( lhs, (CssValueBase )other ) ;}
/// <summary>
/// Values are equal only when they share runtime type, code and color. For example, two instances
/// of one subclass with code 0 and equal colors match, while the same code and color on different
/// subclasses do not.
/// </summary>
protected   static  bool AreEqualValues(CssValueBase  lhs, CssValueBase other)
{if (ReferenceEquals(lhs ,  other))
{ return  true;}
 if( lhs==null||other==null)
 {return   false;}
 if(lhs. GetType() !=other.GetType())
 {return  false;}
if(lhs._keywordCode==other._keywordCode)
{return  lhs.  _color.Equals(other._color);}
return   false;}
    /// <summary>
    /// Hashes the same two fields that equality compares, so equal values hash alike.
    /// </summary>
    public override int GetHashCode()
    {
return  _keywordCode.GetHashCode()*397^_color.GetHashCode();
}
}
