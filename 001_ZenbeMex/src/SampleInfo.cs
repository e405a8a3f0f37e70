/// <summary>
/// Holds an index, a length and a final flag that are fixed at construction, plus one value that
/// can be changed. The constructor fills them from inOutFileId, index, shapeId and isBackground
/// respectively.
/// </summary>
internal sealed class SampleInfo
{
	private readonly int _index;

	private int _value;

	private readonly int _length;

	private readonly bool _isFinal;

	internal SampleInfo(int inOutFileId, int index, int shapeId, bool isBackground)
	{
		_index = inOutFileId;
		SetValue(index);
		_length = shapeId;
		_isFinal = isBackground;
	}

	internal int GetIndex()
	{
		return _index;
	}

	internal int GetValue()
	{
		return _value;
	}

	internal void SetValue(int value)
	{
		_value = value;
	}

	internal int GetLength()
	{
		return _length;
	}

	internal bool IsFinal()
	{
		return _isFinal;
	}
}
