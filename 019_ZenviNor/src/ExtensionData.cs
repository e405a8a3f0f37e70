/*
 * Holds an integer grid of 8 rows by 2 columns, a float array of 6 weights and an integer level.
 * The constructor sizes both arrays from GridRows, GridColumns and WeightCount, so changing those
 * methods changes what gets allocated.
 */
#nullable disable
internal sealed class ExtensionData
{
  private int[,] grid;
  private int level;
  private float[] weights;

  internal ExtensionData()
  {
    this.SetGrid(new int[this.GridRows(), this.GridColumns()]);
    this.SetWeights(new float[this.WeightCount()]);
  }

  internal int[,] Grid() => this.grid;

  private void SetGrid(int[,] value) => this.grid = value;

  internal int GridRows() => 8;

  internal int GridColumns() => 2;

  internal int Level() => this.level;

  internal void SetLevel(int value) => this.level = value;

  internal float[] Weights() => this.weights;

  private void SetWeights(float[] value) => this.weights = value;

  internal int WeightCount() => 6;
}
