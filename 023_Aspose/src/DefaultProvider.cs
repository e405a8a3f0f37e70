 /// <summary>
/// ICO filter operator.
/// </summary>
internal sealed class DefaultProvider : Codec, IImageFormat
{
	/// <summary>
	/// DefaultProvider class constructor.
	 /// </summary>
	public DefaultProvider()
	{
	}

	#region IImageFormat Members

	/// <summary>
	/// Image format.
	/// </summary>
	public ImageFormat2 Icon
	{
		get
		{
			// Always reports Ico.
			return ImageFormat2.Ico;
		}
	}

	/// <summary>
	/// Determines whether the data is in the ICO format.
	/// </summary>
	/// <param name="data">Data to check.</param>
    /// <param name="options">Decode options.</param>
    /// <returns>True if ICO, false otherwise.</returns>
    public bool Accepts(ByteBuffer data, DecodeOptions3 options)
	{
		// Detection depends only on the data. The options are ignored.
		return ChunkSequence.d(data);
	}

	/// <summary>
	/// Creates the handler.
	/// </summary>
	/// <returns>Document.</returns>
	public Document CreateHandler()
	{
		// Each call returns a new handler instance.
		return new ContainerFactory();
	}

	#endregion
}
