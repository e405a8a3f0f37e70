/*
 * Adds a cell position (column and row) to a base tile. Constructors reject positions outside
 * 0..bqhk() − 1 and 0..bqhl() − 1. Two shared static instances exist: an unvalidated empty tile
 * and a 16×16 tile at 0,0.
 */
using System;

internal sealed class Tile2 : TileBase
{
  private int column;
  private int row;
  private static readonly Tile2 EmptyTile = new Tile2();
  private static readonly Tile2 DefaultTile = new Tile2(0, 0, 16 /*0x10*/, 16 /*0x10*/, new byte[1024]);

  private Tile2()
  {
  }

  /// <summary>
  /// The range check runs after the base constructor, so the base dimensions are already set when
  /// bqhk() and bqhl() are read.
  /// </summary>
  public Tile2(int x, int y, int width, int height, byte[] data)
    : base(width, height, data)
  {
    if (x < 0 || x >= this.bqhk() || y < 0 || y >= this.bqhl())
      throw new ArgumentOutOfRangeException();
    this.column = x;
    this.row = y;
  }

  public Tile2(int x, int y, int width, int height, IntPtr data)
    : base(width, height, data)
  {
    if (x < 0 || x >= this.bqhk() || y < 0 || y >= this.bqhl())
      throw new ArgumentOutOfRangeException();
    this.column = x;
    this.row = y;
  }

  internal int GetColumn() => this.column;

  internal int GetRow() => this.row;

  public static Tile2 GetEmpty() => Tile2.EmptyTile;

  public static Tile2 GetDefault() => Tile2.DefaultTile;
}
