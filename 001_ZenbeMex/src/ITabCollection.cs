/// <summary>
/// Index collection adding item outer height, region measure and arrange, whole-item arrangement
/// and a split test.
/// </summary>
internal interface ITabCollection : IIndexCollection
{
    int ItemOuterHeight(int index);

    DataVector MeasureRegion(DataVector region, int index);

    DataVector ArrangeRegion(DataVector region, int index);

    void ArrangeItems();

    bool CanSplitItem(int index);
}
