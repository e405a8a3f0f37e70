using Aspose.PSD;

/// <summary>
/// Progress reporter that forwards to a progress event handler.
/// </summary>
internal sealed class ProgressAdapter : IProgressReporter
{
	private ProgressEventHandler progressEventHandler;

	/// <summary>
	/// Initializes a new instance of the <see cref="ProgressAdapter" /> class.
	/// </summary>
	/// <param name="progress">The progress.</param>
	private ProgressAdapter(ProgressEventHandler progress) {
		this.SetProgress(progress);
	}

	/// <summary>
	/// Gets the progress event handler.
	/// </summary>
	public ProgressEventHandler ProgressEventHandler
	{
		get { return progressEventHandler; }
	}

	#region Helpers

	/// <summary>
	/// Sets the progress event handler.
	/// </summary>
	/// <param name="progress">The progress.</param>
	private void SetProgress(ProgressEventHandler progress)
	{
		this.progressEventHandler = progress;
	}

	/// <summary>
	/// Creates a new progress reporter.
	/// </summary>
	/// <param name="streamSize">Size of the stream.</param>
	/// <param name="progress">The progress.</param>
	/// <returns>The progress reporter.</returns>
	internal static ProgressReporter Wrap(int streamSize, ProgressEventHandler progress)
	{
		// A null handler gives a null reporter, so callers must accept null and skip reporting.
		if (progress == null)
		{
			return null;
		}

		ProgressAdapter source = new ProgressAdapter(progress);
		return ProgressFactory.Create(streamSize, source);
	}

	/// <summary>
	/// Creates a new progress reporter.
	/// </summary>
	/// <param name="streamSize">Size of the stream.</param>
	/// <param name="container">The reporter with linked progress.</param>
	/// <returns>The progress reporter.</returns>
	internal static ProgressReporter WrapFrom(int streamSize, ProgressReporter container)
	{
		// Null is returned when there is no container or it has no source to reuse.
		if (container == null || container.GetSource() == null)
		{
			return null;
		}

		ProgressAdapter source = new ProgressAdapter(container.GetSource().GetProgressHandler());
		return ProgressFactory.Create(streamSize, source);
	}
	#endregion
}
