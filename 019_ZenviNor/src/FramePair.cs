/// <summary>
/// Pairs a header node with its parameter payload; both are set only in the constructor.
/// </summary>
internal sealed class FramePair
{
	private TreeNode7 header;
	private ParameterBag payload;

	public FramePair(TreeNode7 header, ParameterBag payload)
	{
		SetHeader(header);
		SetPayload(payload);
	}

	public TreeNode7 Header()
	{
		return header;
	}

	private void SetHeader(TreeNode7 value)
	{
		header = value;
	}

	public ParameterBag Payload()
	{
		return payload;
	}

	private void SetPayload(ParameterBag value)
	{
		payload = value;
	}

	/// <summary>
	/// Calculates the fps value using fps type and existing fps value.
	/// </summary>
	/// <param name="framerateEnum">
	///            animation frame rate </param>
	/// <param name="fps">
	///            existing fps value, used for a custom frame rate </param>
	/// <returns> calculated fps value, or -1 for an unknown frame rate. </returns>
	public static float GetFrameRate(FrameRateCode framerateEnum, float fps)
	{
		switch (framerateEnum)
		{
			// Unknown maps to 1 fps, not -1; only codes without a case return -1.
			case FrameRateCode.Unknown:
				return 1f;
			case FrameRateCode.Fps120:
				return 120f;
			case FrameRateCode.Pal100:
				return 100f;
			case FrameRateCode.Ntsc60:
				return 60f;
			case FrameRateCode.Pal50:
				return 50f;
			case FrameRateCode.Film48:
				return 48f;
			// Both of these codes round to a whole 30 fps.
			case FrameRateCode.NtscMilliframe:
			case FrameRateCode.NtscF:
				return 30f;
			case FrameRateCode.NtscFrame:
			// Uses the rounded NTSC rate of about 29.97 fps for both the plain and the drop-frame
			// code.
			case FrameRateCode.NtscDropFrame:
				return 29.970026f;
			case FrameRateCode.PalF:
				return 25f;
			case FrameRateCode.FilmF:
				return 24f;
			case FrameRateCode.KFps1000:
				return 1000f;
			// At 23.976 fps a 1000-frame clip lasts about 41.7 seconds.
			case FrameRateCode.KNtsc60F:
				return 23.976f;
			// Only the custom code uses the caller's fps value, and it is passed through
			// unchanged.
			case FrameRateCode.FpsCustom:
				return fps;
			default:
				return -1f;
		}
	}
}
