/// <summary>
/// Morphology filter settings: the operator (erode by default), spacing, margin, count (1 by
/// default), index and an enabled flag (off by default). Each is a plain field with a getter and
/// setter, and no value is validated or clamped here.
/// </summary>
internal sealed class MorphologyEffect : SizedFilter
{
	private float spacing;

	private float margin;

	private int index;

	private bool isEnabled;

	private MorphologyOperator mode = MorphologyOperator.Erode;

	private int count = 1;

	public MorphologyEffect()
	{
	}

	public MorphologyOperator GetMode()
	{
		return mode;
	}

	public void SetMode(MorphologyOperator value)
	{
		mode = value;
	}

	public float GetSpacing()
	{
		return spacing;
	}

	public void SetSpacing(float value)
	{
		spacing = value;
	}

	public float GetMargin()
	{
		return margin;
	}

	public void SetMargin(float value)
	{
		margin = value;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}
}
