/*
 * Math node for a matrix row: it reports type MatrixRow, is never a leaf, and stores one flag that
 * callers set and read.
 */
using ZenbeMex.Math;

internal sealed class MatrixRowNode : MathObjectHandler
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override MathObjectType GetMathObjectType()
	{
		return MathObjectType.MatrixRow;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsLeaf()
	{
		return false;
	}

	internal bool GetRowFlag()
	{
		return this.rowFlag;
	}

	internal void SetRowFlag(bool d)
	{
		this.rowFlag = d;
	}

	private bool rowFlag;
}
