/// <summary>
/// Twelve members numbered implicitly from 0 to 11 in source order.
/// </summary>
internal enum PipeSetting
{
	minimumSize,
	bytes,
	callback,
	options,
	pauseWriterThreshold,
	resumeWriterThreshold,
	sizeHint,
	destination,
	buffer,
	source,
	readingStream,
	writingStream
}
