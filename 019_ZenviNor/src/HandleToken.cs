/// <summary>
/// Styled element that holds an unsigned handle value and reports the kind byte 'I', value 73.
/// </summary>
internal sealed class HandleToken : StyledElement
{
  private uint handleValue;

  internal uint GetHandleValue() => this.handleValue;

  internal void SetHandleValue(uint value) => this.handleValue = value;

  [System.Runtime.CompilerServices.SpecialName]
  internal override byte GetKind()
  {
    return System.Convert.ToByte('I');
  }
}
