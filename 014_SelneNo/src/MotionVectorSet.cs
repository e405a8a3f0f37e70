/*
 * Carries a header entry, codec frame state and two jagged arrays of integer vector pairs, and
 * decides in IsValidMotion whether the secondary vectors are acceptable for a block. The check
 * first bounds the magnitude of each checked vector. Only when the frame's UseFastPath flag is set
 * does it then treat the first vector as a whole-unit offset. It tests that the displaced area
 * lies inside the header's bounds and sits far enough before the current position in a
 * column-major grid ordering.
 */
using System;

internal sealed class MotionVectorSet
{
  public ReferenceEntry Header;
  private CodecState frameInfo;
  private int[][] primaryVectors;
  private int[][] secondaryVectors;

  public int[][] GetPrimaryVectors() => this.primaryVectors;

  public void SetPrimaryVectors(int[][] vectors) => this.primaryVectors = vectors;

  public int[][] GetSecondaryVectors() => this.secondaryVectors;

  public void SetSecondaryVectors(int[][] vectors) => this.secondaryVectors = vectors;

  public CodecState GetFrameInfo() => this.frameInfo;

  public void SetFrameInfo(CodecState info) => this.frameInfo = info;

  public bool IsValidMotion(uint extraVectors, BlockContext block, EncodedBlock encoded)
  {
    // Checks 1 + extraVectors rows, so secondaryVectors must hold at least that many rows of two
    // components each.
    for (int index = 0; (long) index < (long) (1U + extraVectors); ++index)
    {
      for (int axis = 0; axis < 2; ++axis)
      {
        if (Math.Abs(this.GetSecondaryVectors()[index][axis]) >= 16384)
          return false;
      }
    }
    if (!this.frameInfo.UseFastPath)
      return true;
    int blockHeight = LookupTables.GetIntTable01()[(int) block.alphaMask];
    int blockWidth = LookupTables.GetIntTable02()[(int) block.alphaMask];
    // Rejects a first vector with nonzero low three bits; e.g. (16, -40) passes and becomes offset
    // (2, -5), while a component of 12 fails.
    if (((this.GetSecondaryVectors()[0][0] & 7) > 0 ? 1 : 0) != 0 || ((this.GetSecondaryVectors()[0][1] & 7) > 0 ? 1 : 0) != 0)
      return false;
    int offsetX = this.GetSecondaryVectors()[0][0] >> 3;
    int offsetY = this.GetSecondaryVectors()[0][1] >> 3;
    // Block coordinates are in steps of 4, so blueMask 10 and offsetX 2 give left 42; right and
    // bottom are fixed before the adjustment below, which moves only left and top.
    int left = (int) ((long) block.blueMask * 4L + (long) offsetX);
    int top = (int) ((long) block.greenMask * 4L + (long) offsetY);
    int right = left + blockWidth;
    int bottom = top + blockHeight;
    if (block.redMask > 0U)
    {
      if (blockHeight < 8 && encoded.buea.aebg > 0)
        top -= 4;
      if (blockWidth < 8 && encoded.buea.aebh > 0)
        left -= 4;
    }
    // All four edges must stay inside the header rectangle, whose limits clhe, clhi, clhg and clhk
    // are also scaled by 4.
    if (left < block.header.bntc.clhe() * 4 || top < block.header.bntc.clhi() * 4 || right > block.header.bntc.clhg() * 4 || bottom > block.header.bntc.clhk() * 4)
      return false;
    int tableIndex = encoded.bufr ? 15 : 12;
    int superBlockWidth = LookupTables.GetIntTable02()[tableIndex];
    // The current cell uses the block's top-left corner while the reference cell uses the
    // bottom-right of the displaced area; rows are 64 units tall and columns superBlockWidth wide.
    int currentColumn = (int) ((long) block.blueMask * 4L / (long) superBlockWidth);
    int currentRow = (int) (block.greenMask * 4U >> 6);
    int referenceColumn = (right - 1) / superBlockWidth;
    int referenceRow = bottom - 1 >> 6;
    // Column height of the ordering in steps of 16 header units; e.g. clhi 0 and clhk 32 give (31
    // >> 4) + 1 = 2.
    int rowsPerColumn = (block.header.bntc.clhk() - block.header.bntc.clhi() - 1 >> 4) + 1;
    int currentIndex = currentColumn * rowsPerColumn + currentRow;
    // The reference cell's linear index must be at least five below the current one.
    if (referenceColumn * rowsPerColumn + referenceRow >= currentIndex - 4)
      return false;
    int allowance = (5 + (encoded.bufr ? 1 : 0)) * (currentColumn - referenceColumn);
    // The reference may not lie to the right, and referenceRow must be below currentRow - 4 plus 5
    // (6 when bufr is set) per column of distance; one column back with currentRow 10 allows rows
    // under 11.
    return referenceColumn <= currentColumn && referenceRow < currentRow - 4 + allowance;
  }
}
