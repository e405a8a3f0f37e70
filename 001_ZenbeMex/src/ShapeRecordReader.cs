/*
 * Reads one shape record from aghx() in a fixed order: position, count, flag word, three values
 * passed to dnnj and dnnk, a rectangle unless odx is set, then either count ints or count
 * characters.
 */
using System.Drawing;

internal sealed class ShapeRecordReader : RecordReaderBase
{
	protected override void ReadContent()
	{
		PointF pos = aghx().clye();
		int count = aghx().ReadInt32();
		ClipMode flags = (ClipMode)aghx().ReadInt32();
		dnnj((Glyph2)aghx().ReadInt32());
		dnnj(aghx().ReadSingle());
		dnnk(aghx().ReadSingle());
		RectangleF clip = default(RectangleF);
		if ((flags & ClipMode.odx) == 0)
		{
			clip = aghx().clyh();
		}
		int[] array = null;
		string text = null;
		bool flag = (flags & ClipMode.awen) != 0;
		bool flag2 = (flags & ClipMode.ccjo) != 0;
		// When awen is set it wins over ccjo, so only the int array is read and no text.
		if (flag)
		{
			array = aghx().clyd(count);
		}
		else
		{
			text = (flag2 ? aghx().clyg(count) : aghx().clyf(count));
		}
		dnnj((count != 0) ? new RecordCodec(pos, clip, flags, (PointFCollection)null, array, text) : RecordCodec.cmea());
	}
}
