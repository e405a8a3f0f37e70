internal sealed partial class EmfWriter
{
	private sealed partial class EmfHeaderInfo
	{
		/// <summary>
		/// Construction is private; EmfWriter obtains instances from the static efbq(size,
		/// resolutionX, resolutionY).
		/// </summary>
		private EmfHeaderInfo()
		{
		}

		private int boundsRight;

		private int boundsBottom;

		private int frameRight;

		private int frameBottom;

		private int deviceWidth;

		private int deviceHeight;

		private int millimetersWidth;

		private int millimetersHeight;

		private int micrometersWidth;

		private int micrometersHeight;
	}
}
