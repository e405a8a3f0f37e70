/*
 * Holds a file header's fixed fields. HasValidSignature is true only when both Signature and Tag
 * equal fixed constants. Validate hands the TryParse result, the signature check and several field
 * checks to ArgumentGuard.
 */
using System.Collections.Generic;

internal readonly partial struct FileHeader3
{
	public readonly ulong Signature;

	public readonly uint Tag;

	public readonly uint Flags;

	public readonly uint Reserved1;

	public readonly uint Length;

	public readonly uint Offset;

	public readonly uint Padding;

	public readonly uint Kind;

	public readonly uint Size;

	public readonly uint Reserved2;

	public readonly uint Level;

	public bool HasValidSignature()
	{
		return Signature == 13488335998476897195ul && Tag == 169478669u;
	}

	public static void Validate(IReadOnlyList<byte> rawData, string kv)
	{
		FileHeader3 header;
		ArgumentGuard.alll(TryParse(rawData, out header), kv, string.Empty);
		// Each message is kv followed by a resource string; Length and Offset are compared with 4,
		// Padding with 0 and Level with 3, each cast to int first.
		ArgumentGuard.alll(header.HasValidSignature(), kv + ResourceStrings2.GetString(-923347473), string.Empty);
		ArgumentGuard.allf((int)header.Length, 4, kv + ResourceStrings2.GetString(-923347471), string.Empty);
		ArgumentGuard.allf((int)header.Offset, 4, kv + ResourceStrings2.GetString(-923347505), string.Empty);
		ArgumentGuard.alle<int>((int)header.Padding, 0, kv + ResourceStrings2.GetString(-923347492));
		ArgumentGuard.allg<int>((int)header.Level, 3, kv + ResourceStrings2.GetString(-923347542));
	}
}
