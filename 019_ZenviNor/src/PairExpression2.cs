/*
 * Record with code 25 that holds one or two keyed properties. It exposes their string values as a
 * "none(...)" name and as a string triple whose second entry is null when the second property is
 * absent; renaming is refused by throwing CodedException 15.
 */
using System.Text;

internal sealed class PairExpression2 : UnsupportedRecordBase
{
private KeyedPropertyBase first;
private KeyedPropertyBase second;
public PairExpression2(KeyedPropertyBase first, KeyedPropertyBase second):base(25)
{this.first = first;this.second = second;}
[System.Runtime.CompilerServices.SpecialName]
public override string BuildName()
{
// First only gives "none(a)"; with a second property it becomes "none(a, b)".
StringBuilder builder = new StringBuilder("none(");
builder.Append(first.GetStringValue());
if (second != null)
{
builder.Append(", ");
builder.Append(second.GetStringValue());
}
builder.Append(')');
return builder.ToString();}
[System.Runtime.CompilerServices.SpecialName]
public override void SetName(string value)
{
throw new CodedException((ushort)15);}
public override StringTriple GetResource()
{
string firstValue = first.GetStringValue();
string secondValue = null;
if (second != null)
{
secondValue = second.GetStringValue();
}
return StringTriple.Create(firstValue, secondValue, null);}
}
