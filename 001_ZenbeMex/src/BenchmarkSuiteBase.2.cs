/// <summary>
/// Runs five suites in a fixed order, each through dfhv, then logs the elapsed milliseconds through
/// Logger.LogError using a looked-up format string.
/// </summary>
internal abstract class BenchmarkSuiteBase : BenchmarkBase
{
	protected BenchmarkSuiteBase()
	{
	}

	public override void RunBenchmarks()
	{
		ElapsedTimer timer = ElapsedTimer.StartNew();
		new SharedResourceState().dfhv();
		new BitTestSuite().dfhv();
		new ShapeRenderTests().dfhv();
		new ChartLayoutTests().dfhv();
		new CodeTestSuite().dfhv();
		Logger.LogError(string.Format(StringTable2.Lookup(-2077893571), timer.GetElapsed().TotalMilliseconds));
	}
}
