static class StreamCopyExtensions
{
	/// <summary>
	/// Copies the contents of the stream asynchronously to another stream, observing a cancellation token.
	/// If an exception occurs, the contents of the destination stream is in an unknown state.
	/// </summary>
	/// <param name="source">The stream from which the contents will be copied.</param>
	/// <param name="destination">The stream to which the contents of the current stream will be copied.</param>
	/// <param name="token">The token to monitor cancellation requests.</param>
	/// <returns>A task that represents the asynchronous copy operation.</returns>
	public static System.Threading.Tasks.Task CopyToAsync(
		this System.IO.Stream source, ByteStreamBase2 destination, System.Threading.CancellationToken token)
	{
		if (source == null)
		{
			ThrowHelper.ThrowArgumentNull(PipeSetting.source);
		}

		if (destination == null)
		{
			ThrowHelper.ThrowArgumentNull(PipeSetting.destination);
		}

		// An already cancelled token yields a cancelled task before any copying starts.
		if (token.IsCancellationRequested)
		{
			return System.Threading.Tasks.Task.FromCanceled(token);
		}

		return destination.CopyFromAsync(source, token);
	}
}
