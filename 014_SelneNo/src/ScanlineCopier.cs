/*
 * Copies rows verbatim from each SourceStride offset to the matching target offset, moving exactly
 * targetStride bytes per row whatever the width.
 */
using System;

internal sealed class ScanlineCopier:RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        for(int row=0;row<height;row++)
        {
            int sourcePosition=sourceIndex+this.SourceStride*row,targetPosition=row*targetStride+targetIndex;
            Array.Copy(source,sourcePosition,target,targetPosition,targetStride);
        }
    }
}
