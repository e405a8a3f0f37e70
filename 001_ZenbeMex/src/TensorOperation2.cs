/// <summary>
/// Names ten tensor operations, listed alphabetically from Abs through Sub.
/// </summary>
internal enum TensorOperation2
{
	Abs,
	Add,
	Div,
	Exp,
	Log,
	MatMul,
	Max,
	Mean,
	Mul,
	Sub
}
