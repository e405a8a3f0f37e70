/// <summary>
/// Value node that passes 21 to its base and stores one reflection MethodBase.
/// </summary>
internal sealed class MethodBaseHolder : ValueNodeBase {
    private System.Reflection.MethodBase method;
    public MethodBaseHolder() : base(21) {
    }
}
