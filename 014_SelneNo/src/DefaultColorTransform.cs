/// <summary>
/// Sets up a CachedColorTransform from the two ProfileLoader profiles, adha as source and adhb as
/// destination, and disposes their streams and containers once InitializeProfiles returns.
/// </summary>
internal sealed class DefaultColorTransform : CachedColorTransform
{
	public DefaultColorTransform()
	{
		using (SelneNo.StreamContainer streamContainer = ProfileLoader.adha().GetStreamContainer())
		{
			SelneNo.StreamContainer streamContainer2 = ProfileLoader.adhb().GetStreamContainer();
			try
			{
				base.InitializeProfiles(streamContainer, streamContainer2, false, false);
				streamContainer2.Stream.Dispose();
				streamContainer.Stream.Dispose();
			}
			finally
			{
				if (streamContainer2 != null)
				{
					((System.IDisposable)streamContainer2).Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Unlike ConvertToBytes, this returns a new three-byte array on each call, so later calls do
	/// not overwrite earlier results.
	/// </summary>
	public byte[] ConvertToBytes2(float[] color)
	{
		return this.TransformToBytes(color);
	}

	private byte[] TransformToBytes(float[] color)
	{
		float[] array = new float[3];
		this.uug(color, array);
		byte first = (byte)(array[0] * 255f);
		byte second = (byte)(array[1] * 255f);
		byte third = (byte)(array[2] * 255f);
		return new byte[]
		{
			first,
			second,
			third
		};
	}
}
