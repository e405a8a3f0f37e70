/// <summary>
/// Holds two ValueKind3 operands, handing both to the EvalResult base as a two-element
/// ArgumentList3 in first, second order.
/// </summary>
sealed class CompositeKey6 : EvalResult
{
    readonly ValueKind3 first;
readonly ValueKind3 second;
internal CompositeKey6(ValueKind3 first,ValueKind3 second):base(new ArgumentList3(new ValueKind3[]{first,second}))
{
this.first=first;this.second=second;}internal ValueKind3 GetFirst()
{
return first;}internal ValueKind3 GetSecond()
{
return second;}}
