/*
 * Base for render strategies. Execute forwards a header and render state to the subclass
 * ApplyCore. Two static helpers convert record arrays element by element, returning null for a
 * null array and an array of the same length otherwise.
 */
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.Internal.Dwf;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.Extensions;
using Point = ZenviNor.NonSerializableTypes.Point;


internal abstract class StrategyBase
{
	protected abstract void ApplyCore(PacketHeader3 p0, RenderState11 p1);

	public void Execute(PacketHeader3 a, RenderState11 b)
	{
		StrategyBase c;
		PacketHeader3 i;
		RenderState11 k;
		c = this;
		i = a;
		k = b;
		c.ApplyCore(i, k);
	}

	public static Offset2D[] ToNativeArray(RecordBase2[] a)
	{
		Offset2D[] b;
		int c = 0;
		if (a == null)
		{
			return null;
		}
		
		b = new Offset2D[a.Length];
		c = 0;
		// Index k of the result comes from index k of the input, and an empty input gives an empty
		// array.
		while (c < a.Length)
		{
			b[c] = a[c].ToPointF();
			c++;
			continue;
		}
		return b;
	}

	protected static FloatRect[] ToRuntimeArray(DrawingLayerBase[] a)
	{
		FloatRect[] b;
		int c = 0;
		if (a == null)
		{
			return null;
		}
		b = new FloatRect[a.Length];
		c = 0;
		while (c < a.Length)
		{
			b[c] = a[c].CreateLayer();
			c++;
			continue;
		}
		return b;
	}
}
