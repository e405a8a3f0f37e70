/*
 * Transform contract that applies either to a single ArgbColor3 color or to a whole byte array.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
internal interface IBinaryTransform
{
	ArgbColor3 Transform(ArgbColor3 color);

	[MarkerAttribute2(true)]
	byte[] Transform(byte[] data);
}
