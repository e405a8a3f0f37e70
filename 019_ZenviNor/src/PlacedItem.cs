/// <summary>
/// Immutable value that records one placed item: its id, the ShapeFactoryBase passed as owner, its
/// x and y position, and its active and selected flags. Because it is a readonly struct, every copy
/// carries the same values and none can change after construction.
/// </summary>
internal readonly struct PlacedItem
{
    private readonly int _id;
    private readonly ShapeFactoryBase _owner;
    private readonly double _x;
    private readonly double _y;
    private readonly bool _isActive;
    private readonly bool _isSelected;

    internal PlacedItem(int id, ShapeFactoryBase owner, double x, double y, bool isActive, bool isSelected)
    {
        _id = id;
        _owner = owner;
        _x = x;
        _y = y;
        _isActive = isActive;
        _isSelected = isSelected;
    }

    internal int GetId()
    {
        return _id;
    }

    internal ShapeFactoryBase GetOwner()
    {
        return _owner;
    }

    internal double GetX()
    {
        return _x;
    }

    internal double GetY()
    {
        return _y;
    }

    internal bool IsActive()
    {
        return _isActive;
    }

    internal bool IsSelected()
    {
        return _isSelected;
    }
}
