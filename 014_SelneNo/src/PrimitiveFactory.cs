/// <summary>
/// Page provider that returns a new XLineEntity on every GetPage call.
/// </summary>
[LabelAttribute]
internal sealed class PrimitiveFactory : IPageProvider
{

    public PrimitiveFactory()
    {
    }

    public CadEntity5 GetPage()
    {
        return new XLineEntity();
    }

}
