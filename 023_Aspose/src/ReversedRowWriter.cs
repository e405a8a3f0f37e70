/*
 * Stores a region of 64-bit values, read in row-major order, into a grid with each row mirrored
 * left to right. Values go straight into the list from d() when it exists; otherwise each one is
 * written as 8 bytes after a seek in the kpr() stream. 32-bit input is rejected.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ReversedRowWriter : GridStorageBase {
	public ReversedRowWriter(int width, int height) : base(new GridPoint(width, height)){
	}

	public override void WriteInt32Rows(ImageRegion region, int[] source, Extent sourceExtent, Extent targetExtent){
		throw new NotSupportedException();
	}

	public override void WriteInt64Rows(ImageRegion region, long[] source, Extent sourceExtent, Extent targetExtent){
		int
			stride = kps().GetX();
		int
			sourceIndex,
			row,
			column,
			streamRow,
			streamColumn;
		int
			columns = region.c();
		int
			rows = region.t();
		sourceIndex = 0;
		int
			top = region.B();
		int
			left = region.n();
		IList<long> values = this.d();
		if(values != null)
			for(row = 0;row < rows;row++)
				for(column = 0;column < columns;column++){
					// Column 0 of a region at left 2 in a stride-10 grid lands at 10-2-0-1 = 7.
					int
						mirroredColumn = stride - (column + left) - 1;
					int
						rowStart = (row + top) * stride;
					values[mirroredColumn + rowStart] = source[sourceIndex++];
				}
		else
			for(streamRow = 0;streamRow < rows;streamRow++)
				for(streamColumn = 0;streamColumn < columns;streamColumn++){
					int
						mirroredColumn = stride - (streamColumn + left) - 1;
					int
						rowStart = (streamRow + top) * stride;
					// The byte offset is the cell index times 8.
					int
						position = (mirroredColumn + rowStart) * 8;
					kpr().KziFd((long)position, SeekMode.Begin);
					kpr().KziFd(BitConverter.GetBytes(source[sourceIndex++]), 0, 8);
				}
	}
}
