/*
 * Holds one attribute selector condition: a required attribute name, an optional value and a match
 * kind, all checked once in the constructor and read-only afterwards. GetSignature builds the text
 * form by choosing a format per match kind, ToString wraps that signature, and both IEquatable
 * overloads hand the comparison to NodeComparer.
 */
using System;
using System.ComponentModel;






internal sealed class AttributeSelector:ISignable, IOwned, IEquatable<IOwned>, IEquatable<AttributeSelector>
{
    private readonly string _name;
        private readonly string _value;
 private readonly AttributeMatchKind _operator;

public AttributeSelector(string attribute,string value,AttributeMatchKind filter)
{
  // A blank name is rejected. The value may be null only for AttributeNameIsSet, and every other
  // kind refuses null here, so GetSignature always has a value to format for them.
  if(TextFlow.IsBlank(attribute))
{   throw new ArgumentException(string.Format(StringTable.Lookup(678475355),StringTable.Lookup(678584855)));
}
    this._name=attribute;
    if(filter != AttributeMatchKind.AttributeNameIsSet&&value == null)
    {throw new ArgumentNullException(StringTable.Lookup(678584954),string.Format(StringTable.Lookup(678584951),filter.ToString()));}
    this._value=value;
    this._operator=filter;
}

        public  string GetName()
    {
return   _name;} 
public string GetValue()
    {
return   _value;
   }

   public  AttributeMatchKind GetOperator ()
   {return  _operator;}
    /// <summary>
    /// The bare-name kind returns only the name. Each other kind combines name and value through
    /// its own format string, and a value outside the known kinds throws
    /// InvalidEnumArgumentException.
    /// </summary>
    public string  GetSignature()
  { switch(_operator)
  {case AttributeMatchKind.AttributeNameIsSet: return  _name; 
   
   case AttributeMatchKind.AttributeAndValue: return  string.Format(StringTable.Lookup(678584831),_name,_value);
   case AttributeMatchKind.OneValueInList: return  string.Format(StringTable.Lookup(678584783),_name,_value);
   case AttributeMatchKind.ValueSubstring: return  string.Format(StringTable.Lookup(678584798),_name,_value);
   case AttributeMatchKind.ValueIsOrPrefix: return  string.Format(StringTable.Lookup(678584621),_name,_value);
   case AttributeMatchKind.ValueStart: return  string.Format(StringTable.Lookup(678584636),_name,_value);
   case AttributeMatchKind.ValueEnd: return  string.Format(StringTable.Lookup(678584579),_name,_value);
   default : throw new InvalidEnumArgumentException(StringTable.Lookup(678584594),(int)_operator,_operator.GetType());}
} 
    public override string ToString()
    { return   StringTable.Lookup(678584674)+ GetSignature()+StringTable.Lookup(678584698) ;}

public CssNumber GetOwner()
{ return  CssNumber.Basic;}

/// <summary>
/// One overload compares through a NodeComparer instance, the other through the static AreEqual
/// with both operands viewed as ISignable.
/// </summary>
public bool Equals(IOwned other){
return  new NodeComparer().Equals (this,other);}
public  bool Equals(AttributeSelector other){
return  NodeComparer.AreEqual ((ISignable)this,(ISignable)other);}


}
