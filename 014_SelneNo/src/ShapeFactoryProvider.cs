/*
 * Supplies a fresh InsertEntity as the page on each GetPage call.
 */
using SelneNo;

[LabelAttribute]
internal sealed class ShapeFactoryProvider : IPageProvider
{
    public ShapeFactoryProvider()
    {
    }

    public CadEntity5 GetPage()
    {
        return new InsertEntity();
    }
}
