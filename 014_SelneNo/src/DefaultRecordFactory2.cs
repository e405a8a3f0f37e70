/// <summary>
/// Returns a new EvaluationGraphObject on every GetPage call and keeps no state of its own.
/// </summary>
[Label]
internal sealed class DefaultRecordFactory2 : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new EvaluationGraphObject();
    }
}
