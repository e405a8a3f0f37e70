/*
 * Hands out unused numbered temp paths in a directory, such as 1.temp and 2.temp. Both methods
 * share one counter under one lock, so concurrent callers never get the same number.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal sealed class TempFileAllocator
{
    private int counter;
    private object syncRoot;

    public TempFileAllocator()
    {
        syncRoot = new object();
	}

    public string CreateTempPath(string directoryPath)
    {
        var lockObject = syncRoot;
        lock (lockObject)
        {
            do
            {
                counter++;
				// Numbers whose file already exists are skipped, and the counter keeps growing
				// without reset.
				var path = Path.Combine(directoryPath, counter.ToString(CultureInfo.InvariantCulture) + ".temp");

				if (!File.Exists(path))
				{
					return path;
				}
			}
			while (true);
		}
    }

	public KeyValuePair<string, FileStream> CreateTempFile(string directoryPath)
	{
		var lockObject = syncRoot;
		lock (lockObject)
        {
            do
            {
                counter++;
				var path = Path.Combine(directoryPath, counter.ToString(CultureInfo.InvariantCulture) + ".temp");

				if (!File.Exists(path))
                {
					// CreateNew fails instead of overwriting if the file appeared after the
					// existence check.
					var file = new FileStream(path, FileMode.CreateNew);
					return new KeyValuePair<string, FileStream>(path, file);
                }

		    }
		    while (true);
        }
	}
}
