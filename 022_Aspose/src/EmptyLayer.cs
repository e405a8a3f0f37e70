/// <summary>
/// Resource with no content: its length is reported as -1, its bounds are the empty rectangle, and
/// position changes are ignored.
/// </summary>
internal sealed class EmptyLayer : StreamBackedResource
{
	#region Constructors

	public EmptyLayer(System.Guid id, BlockKind kind) : base(id, kind)
	{
	}

	#endregion

	#region Methods

	public override System.Int64 GetLength()
	{
		return -1L;
	}

	public override Aspose.PSD.Rectangle GetBounds()
	{
		return Aspose.PSD.Rectangle.Empty;
	}

    protected override void OnPositionChanged(long oldPosition, long newPosition)
    {
    }

    #endregion
}
