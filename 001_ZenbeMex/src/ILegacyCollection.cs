/// <summary>
/// Integer-keyed values, states and lengths, with a RevisionsView lookup and discard and reset
/// operations.
/// </summary>
internal interface ILegacyCollection {
    object GetValue(int key);
    object GetValueForView(int key, ZenbeMex.RevisionsView view);
    object GetState(int key);
    object GetLength(int key);
    void SetValue(int key, object value);
    void Discard(int key);
    void Reset();
}
