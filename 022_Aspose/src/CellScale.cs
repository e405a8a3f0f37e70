/*
 * Holds a row and column pair whose value is a product of per-index factors and whose identity is
 * one packed integer.
 */
using System;

internal sealed class CellScale : ValueTypeProvider, IEquatable<CellScale>
{
  private readonly int row;
  private readonly int column;
  private readonly int hash;

  public CellScale(int row, int column)
  {
    this.row = row;
    this.column = column;
    // Packs the row into the upper bits, so (1, 2) gives 65538. Equals compares only this packed
    // value and the runtime type, not the fields themselves.
    this.hash = (row << 16) + column;
  }

  public sealed override ValueType GetValueType()
  {
    // An index of 0 contributes 0.7071067811865475 and any other index 1.0. So (0, 0) gives about
    // 0.125, (0, 3) about 0.177 and (2, 5) exactly 0.25, returned as a boxed double.
    return (ValueType) (0.25 * CellScale.Normalize(this.row) * CellScale.Normalize(this.column));
  }

  public override int GetHashCode() => this.hash;

  public override bool Equals(object other) => this.Equals(other as CellScale);

  public bool Equals(CellScale other)
  {
    if (object.ReferenceEquals((object) other, (object) null))
      return false;
    if (object.ReferenceEquals((object) this, (object) other))
      return true;
    return this.GetType() == other.GetType() && this.GetHashCode() == other.GetHashCode();
  }

  private static double Normalize(int index) => index != 0 ? 1.0 : 0.7071067811865475;
}
