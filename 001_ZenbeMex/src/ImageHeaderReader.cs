/*
 * Reads header fields in a fixed order (message kind, flags, two 16-bit coordinates, a 16-bit
 * value read and discarded only when cowy() is false, then a dayy value), builds the rectangle
 * from the coordinates and cowv's size, and records the stream position where reading stopped.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Windows;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ImageHeaderReader : SecretSource
{
	public ImageHeaderReader()
	{
	}

	protected override void ReadContent()
	{
		base.cowt(SecretSource.cowt(dvsl(), MessageKind.ImageHeader));
		base.cowt((FlagSet)dvsi().ReadInt32());
		// The first value read is y and the second x; swapping these reads would transpose the
		// rectangle.
		int y = dvsi().ReadUInt16();
		int x = dvsi().ReadUInt16();
		if (!cowy())
		{
			dvsi().ReadInt16();
		}
		base.cowt(dvsi().dayy());
		cowu(new Rectangle(x, y, cowv().Width, cowv().Height));
		base.cowt(dvsi().BaseStream.Position);
	}

	[SpecialName]
	public override bool IsReversed()
	{
		return false;
	}
}
