/// <summary>
/// Builds a zeroed two-element array and a zeroed 2×2 jagged array. The setters replace either
/// array by reference without checking its size, so later arrays may have other lengths or be null.
/// </summary>
internal sealed class TwoByTwoIntGrid
{
    private int[] flatValues;

    private int[][] jaggedValues;

    public TwoByTwoIntGrid()
    {
        SetFlatValues(new int[2]);
        SetJaggedValues(new int[2][]);
        for (int i = 0; i < 2; i++) {
            GetJaggedValues()[i] = new int[2];
        }
    }

    public int[] GetFlatValues() { return flatValues; }

    public void SetFlatValues(int[] iArrField) {
        this.flatValues = iArrField;
    }

    public int[][] GetJaggedValues() { return jaggedValues; }

    public void SetJaggedValues(int[][] iArrArrField) {
        this.jaggedValues = iArrArrField;
    }
}
