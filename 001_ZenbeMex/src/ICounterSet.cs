/// <summary>
/// Declares operations that mostly return int, in no-argument, one-int and two-int overloads;
/// Measure and Offset also take a GridPoint2, while Resize(int, int) and Commit return nothing.
/// </summary>
internal interface ICounterSet
{
	int Measure();

	int Offset();

	int Resize();

	int Clip();

	int Scale();

	int Rotate();

	int Skew();

	int Fill();

	int Stroke();

	int Warp();

	int Reset();

	int Flush();

	int Measure(int first);

	int Offset(int first);

	int Measure(int first, int second);

	int Offset(int first, int second);

	int Resize(int first);

	int Clip(int first);

	int Scale(int first);

	void Resize(int first, int second);

	void Commit();

	GridPoint2 Measure(GridPoint2 first);

	int Rotate(int first);

	int Skew(int first);

	GridPoint2 Offset(GridPoint2 first);

	int Release();
}
