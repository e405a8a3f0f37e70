/// <summary>
/// Holds two untyped values, with typed int accessors and a copy from another pair.
/// </summary>
internal sealed class ValuePair5
{
    internal object FirstValue;
    internal object SecondValue;

    #region Constructors
    internal ValuePair5(object first, object second)
    {
        FirstValue = first; // first
        SecondValue = second; // second
    }
    #endregion
    public int GetFirstInt() {
        // Any content that is not an int, including null, reads as 0.
        if (FirstValue is int){
            return (int)FirstValue;
        }
         return 0;
    }
    public void SetFirstInt(int value) {
        FirstValue = value;
    }
    
    public int GetSecondInt() {
        if (SecondValue is int){
            return (int)SecondValue;
        }
         return 0;
    }
    public void SetSecondInt(int value) {
        SecondValue = value;
    }
    /// <summary>
    /// Copies both references, so reference-type values end up shared between the two pairs.
    /// </summary>
    internal void CopyFrom(ValuePair5 p){ this.FirstValue= p.FirstValue; this.SecondValue= p.SecondValue; }
}
