/// <summary>
/// Immutable struct holding one int, assigned once in its constructor.
/// </summary>
[MarkerAttribute2]
internal struct ValueHolder7
{
   /// <summary>
   /// Debugger variable windows hide this field.
   /// </summary>
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   public readonly int Value;

   public ValueHolder7(int value)
   {
      Value = value;
   }
}
