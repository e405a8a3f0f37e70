/// <summary>
/// Graphics state with setters for brush, index, mode and visibility, Save and Restore, region
/// application, and pen and depth getters.
/// </summary>
internal interface IGraphicsState
{
    void SetBrush(BufferState state);
    void SetIndex(int index);
    void SetMode(int mode, bool enabled);
    void Save();
    void Restore();
    void SetVisible(bool visible);
    void Apply(IRegionSet regions);
    BitWriter9 GetPen();
    int GetDepth();
}
