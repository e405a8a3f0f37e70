/*
 * Grid of metadata blocks held as a jagged array and also viewable as lists of rows and of
 * columns. It exposes row and column counts, read-write width and height, a key, and arrays of
 * weights and offsets.
 */
using System.Collections.Generic;

internal interface IMatrixHolder : ChangeElement
{
	IMetadataBlock[][] Cells();

	void SetCells(IMetadataBlock[][] cells);

	List<List<IMetadataBlock>> Rows();

	List<List<IMetadataBlock>> Columns();

	int RowCount();

	int ColumnCount();

	double Width();

	void SetWidth(double width);

	double Height();

	void SetHeight(double height);

	string Key();

	double[] Weights();

	double[] Offsets();
}
