/*
 * Holds the parts of a connection address. ToString joins host, port and path with pooled
 * separator strings; scheme, user name, password, query and headers are left out of that text.
 */
using System.Collections.Generic;

internal sealed class ConnectionAddress
{
	public string HostName;
	public string Port;
	public string Path;
	public string Scheme;
	public string UserName;
	public string Password;
	public string Query;
	public List<string> Headers = new List<string>();
	public override string ToString()
	{
		string[] array = new string[6];
		array[0] = StringPool.Lookup(-187814535);
		array[1] = this.HostName;
		array[2] = StringPool.Lookup(-187814590);
		array[3] = this.Port;
		array[4] = StringPool.Lookup(-187814574);
		array[5] = this.Path;
		return string.Concat(array);
	}
}
