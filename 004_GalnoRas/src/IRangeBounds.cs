/// <summary>
/// Read-only row and column index bounds, plus a flag for a first row that holds column names.
/// </summary>
internal interface IRangeBounds
{
    int MinRowIndex { get; }

    int MaxRowIndex { get; }

    int MinColumnIndex { get; }

    int MaxColumnIndex { get; }

    bool FirstRowContainsColumnNames { get; }
}
