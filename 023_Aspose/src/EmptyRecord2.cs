/// <summary>
/// Stateless class with only an empty constructor.
/// </summary>
[Marker]
internal sealed class EmptyRecord2 {
    public EmptyRecord2() {
    }

}
