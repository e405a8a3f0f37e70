/*
 * Holds static lookup data. Lookup maps an integer key to an integer through a hashtable and
 * returns the fallback when the key is absent, and GetTable hands out the shared byte array
 * itself.
 */
using System.Security.Cryptography;

namespace Aspose.Cells.GridDesktop
{
	sealed class Codes
	{
		private static readonly System.Collections.Hashtable codeTable;
		private static readonly byte[] tableBytes;
		private static readonly byte[] secondBytes;
		private static readonly byte[] thirdBytes;
		private static readonly byte[] fourthBytes;
		private static readonly byte[] fifthBytes;
		private static readonly byte[] sixthBytes;
		public static int Lookup(int key, int fallback)
		{
			object value = codeTable[key];
			if (value == null)
			{
				return fallback;
			}
			return (int) value;
		}
		public static byte[] GetTable()
		{
			return tableBytes;
		}
	}
}
