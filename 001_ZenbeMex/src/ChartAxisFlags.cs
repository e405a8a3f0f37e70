/// <summary>
/// Chart axis contract: content, index mapping, axis data get and set, axis kind, visible and
/// deleted checks, title, minimum and maximum, force flag and container.
/// </summary>
internal interface ChartAxisFlags
{
    ShapeContent GetContent();

    int MapIndex(int index);

    ChartAxisData GetAxisData();

    void SetAxisData(ChartAxisData data);

    AxisKind GetAxisKind();

    bool IsVisible();

    bool IsDeleted();

    void SetVisible(bool visible);

    string GetTitle();

    double GetMinimum();

    double GetMaximum();

    ForceFlag GetForceFlag();

    ChartContainer GetContainer();
}
