/// <summary>
/// Keeps one process-wide set of masking settings. The static constructor builds the only instance
/// through the private constructor, and GetInstance hands that instance out. Each Get/Set pair
/// reads or overwrites one field with no validation or locking, so a change made by any caller is
/// seen by every later caller. The defaults are edge detection, color matching, region growing and
/// hole filling on, and debug output off. The numeric defaults are threshold 0.01, maxIterations
/// 10, smoothing 2, minObjectSize 5, weight 1 and maxLimit 100. Every numeric setting is stored as
/// a double, and setters accept any value, including negative numbers or NaN.
/// </summary>
internal sealed class AutoMaskingDefaults
{
	private static AutoMaskingDefaults instance;

	private double threshold;

	private double maxIterations;

	private double smoothing;

	private double minObjectSize;

	private bool enableEdgeDetection;

	private bool enableColorMatching;

	private bool enableRegionGrowing;

	private bool enableHoleFilling;

	private bool enableDebugOutput;

	private double weight;

	private double maxLimit;

	static AutoMaskingDefaults()
	{
		instance = new AutoMaskingDefaults();
	}

	private AutoMaskingDefaults()
	{
		enableEdgeDetection = true;
		enableColorMatching = true;
		threshold = 0.01;
		maxIterations = 10.0;
		smoothing = 2.0;
		minObjectSize = 5.0;
		enableRegionGrowing = true;
		enableHoleFilling = true;
		enableDebugOutput = false;
		weight = 1.0;
		maxLimit = 100.0;
	}

	public static AutoMaskingDefaults GetInstance()
	{
		return instance;
	}

	public double GetWeight()
	{
		return weight;
	}

	public void SetWeight(double value)
	{
		weight = value;
	}

	public double GetMaxLimit()
	{
		return maxLimit;
	}

	public void SetMaxLimit(double value)
	{
		maxLimit = value;
	}

	public double GetThreshold()
	{
		return threshold;
	}

	public void SetThreshold(double value)
	{
		threshold = value;
	}

	public double GetMaxIterations()
	{
		return maxIterations;
	}

	public void SetMaxIterations(double value)
	{
		maxIterations = value;
	}

	public double GetSmoothing()
	{
		return smoothing;
	}

	public void SetSmoothing(double value)
	{
		smoothing = value;
	}

	public double GetMinObjectSize()
	{
		return minObjectSize;
	}

	public void SetMinObjectSize(double value)
	{
		minObjectSize = value;
	}

	public bool GetEnableEdgeDetection()
	{
		return enableEdgeDetection;
	}

	public void SetEnableEdgeDetection(bool value)
	{
		enableEdgeDetection = value;
	}

	public bool GetEnableColorMatching()
	{
		return enableColorMatching;
	}

	public void SetEnableColorMatching(bool value)
	{
		enableColorMatching = value;
	}

	public bool GetEnableRegionGrowing()
	{
		return enableRegionGrowing;
	}

	public void SetEnableRegionGrowing(bool value)
	{
		enableRegionGrowing = value;
	}

	public bool GetEnableHoleFilling()
	{
		return enableHoleFilling;
	}

	public void SetEnableHoleFilling(bool value)
	{
		enableHoleFilling = value;
	}

	public bool GetEnableDebugOutput()
	{
		return enableDebugOutput;
	}

	public void SetEnableDebugOutput(bool value)
	{
		enableDebugOutput = value;
	}
}
