/// <summary>
/// Feeds Statistics.ayew(). RecordMegabytes divides bytes by 1048576, so 2097152 gives 2, and it
/// also records the value 1.
/// </summary>
internal sealed class ProgressReporter
{
	internal static void RecordMegabytes(double byteCount)
	{
		decimal megabytes = (decimal)byteCount / new decimal(1048576);
		Statistics.ayew().ayex(megabytes);
		Statistics.ayew().ayex(1L);
	}

	internal static void RecordCount(long count)
	{
		Statistics.ayew().ayex(1L);
	}
}
