/// <summary>
/// Immutable pair of two strings, returned in the order the constructor received them.
/// </summary>
internal sealed class StringPair {
    private readonly string first, second;
    
    internal StringPair(string firstValue, string secondValue) {
        first = firstValue;
        second = secondValue;
    }
     
    internal string GetFirst() {
        return first;
    }
     
    internal string GetSecond() {
        return second;
    }
}
