/*
 * Immutable point with float coordinates, tagged PrimitiveKind.Point. ToString writes X and then Y
 * through a decoded format string, using SizedStyleKey.Culture.
 */
using SelneNo.FileFormats.Emf.Dtyp;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

using System.Drawing;

internal sealed class FloatPoint : ItemBase
{
    private readonly float x;
    private readonly float y;
    public FloatPoint(float x, float y) : base(PrimitiveKind.Point)
    {
	    this.x = x;
        this.y = y;
    }

    public float X() {            
		return x;
    }

    public float Y() {            
		return y;
	}

    public override string ToString()
    {
        return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638021), X(), Y());
    }
}
