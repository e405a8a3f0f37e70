/// <summary>
/// Holds a matrix, a store handle and two integer indices behind plain getters and setters. The
/// constructor starts with a new Matrix4, a new StoreHandle and both indices at -1, so -1 is what a
/// reader sees until an index is set.
/// </summary>
internal sealed class ModelIndexState
{
    private Matrix4 _primaryModel;
    private StoreHandle _secondaryModel;
    private int _firstIndex;
    private int _secondIndex;

    internal ModelIndexState()
    {
        SetPrimaryModel(new Matrix4());
        SetSecondaryModel(new StoreHandle());
        SetFirstIndex(-1);
        SetSecondIndex(-1);
    }

    internal Matrix4 GetPrimaryModel() => _primaryModel;

    internal void SetPrimaryModel(Matrix4 value) => _primaryModel = value;

    internal StoreHandle GetSecondaryModel() => _secondaryModel;

    internal void SetSecondaryModel(StoreHandle value) => _secondaryModel = value;

    internal int GetFirstIndex() => _firstIndex;

    internal void SetFirstIndex(int value) => _firstIndex = value;

    internal int GetSecondIndex() => _secondIndex;

    internal void SetSecondIndex(int value) => _secondIndex = value;
}
