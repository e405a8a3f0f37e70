namespace Aspose.Draco
{
	/// <summary>
	/// Compression level values.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum DracoCompressionLevel
	{
		/// <summary>
		/// No compression.
		/// </summary>
		NoCompression,
		/// <summary>
		/// Fast compression; low quality, high speed.
		/// </summary>
		Fast,
		/// <summary>
		/// Standard level.
		/// </summary>
		Standard,
		/// <summary>
		/// High quality, low speed.
		/// </summary>
		Optimal
	}
}
