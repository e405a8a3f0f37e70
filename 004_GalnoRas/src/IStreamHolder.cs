/*
 * Opens streams by name and tracks a read-write open flag.
 */
using System.IO;

internal interface IStreamHolder
{
	Stream OpenStream(string name);

	bool IsOpen();

	void SetOpen(bool open);
}
