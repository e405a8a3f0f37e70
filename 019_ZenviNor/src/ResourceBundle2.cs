/// <summary>
/// Holds one PixelGrid and two Color3 values. They are set once in the constructor and read back
/// through getters, and the readonly fields keep them from being reassigned.
/// </summary>
internal sealed class ResourceBundle2
{
	private readonly PixelGrid _primaryRecord;

	private readonly Color3 _firstBlock;

	private readonly Color3 _secondBlock;

	public ResourceBundle2(PixelGrid owner, Color3 level, Color3 symbolComponent)
	{
		_primaryRecord = owner;
		_firstBlock = level;
		_secondBlock = symbolComponent;
	}

	public PixelGrid GetPrimaryRecord()
	{
		return _primaryRecord;
	}

	public Color3 GetFirstBlock()
	{
		return _firstBlock;
	}

	public Color3 GetSecondBlock()
	{
		return _secondBlock;
	}
}
