using ZenviNor;

[StringValue]
internal sealed class TiffHeaderLoader : PsdDecoder
{
	#region Methods

	/// <summary>
	/// Determines whether the specified blockLoader is tiff head loader.
	/// </summary>
	/// <param name="blockLoader">The block loader.</param>
	/// <returns><c>true</c> if the specified blockLoader is tiff head loader; otherwise, <c>false</c>.</returns>
	public override bool CanRead(StreamContainer blockLoader)
	{
		return PsdDecoder.IsMatchAt(blockLoader, 1952740449);
	}

	/// <summary>
	/// Reads the head.
	/// </summary>
	/// <param name="blockLoader">The block loader.</param>
	public override ContainerSegment Read(StreamContainer blockLoader)
	{
		int length = 0;
		BinaryChunk head = new BinaryChunk(PsdDecoder.ReadExpectedChunk(blockLoader, typeof(BinaryChunk), 1952740449));
		length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(blockLoader, 4), 0);
		head.SetData(PsdStreamHelper.ReadExactBytes(blockLoader, length));
		return head;
	}
	#endregion //Methods

}
