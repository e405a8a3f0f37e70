/// <summary>
/// Calls aflq on five new objects in turn, then logs the milliseconds elapsed since cmd.aqpr() was
/// called.
/// </summary>
internal abstract class BenchmarkSuiteBase : wmq
{
	protected BenchmarkSuiteBase()
	{
	}

	public override void RunBenchmarks()
	{
		cmd stopwatch = cmd.aqpr();
		new GraphicsInterop().aflq();
		new TraceQueue().aflq();
		new oqx().aflq();
		new slf().aflq();
		new ijd().aflq();
		Logger.emqj(string.Format(StringTable.cgza(1246033514), stopwatch.aqpq().TotalMilliseconds));
	}
}
