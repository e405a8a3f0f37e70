/*
 * Passes the stream and loading flag to uCX and overrides one method to return 2.
 */
using System.IO;

namespace ZenbeMex.Layout.Core
{
	internal sealed class DC1 : uCX
	{
		internal DC1(Stream reader, bool isLoading) : base(reader, isLoading)
		{
		}

		internal override int uCXiFIR5JlT5PK07SieZzZwECL1vAOkhYd()
		{
			return 2;
		}
	}
}
