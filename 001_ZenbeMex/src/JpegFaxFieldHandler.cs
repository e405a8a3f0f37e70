/*
 * Handles JPEG and fax TIFF tags for a ByteSink2 by keeping their values in the SourceContext held
 * in yac, and passes every other tag to the BitBuffer base. SetField stores values, GetField
 * returns them as TagValue arrays, and WriteFields prints each field whose bit from 66 to 70 ybt
 * reports.
 */
using System;
using System.IO;

internal sealed class JpegFaxFieldHandler : BitBuffer
{
	public JpegFaxFieldHandler()
	{
	}

	public override bool SetField(ByteSink2 tiff, TagId tag, TagValue[] values)
	{
		SourceContext context = tiff.yac as SourceContext;
		int length;
		switch (tag)
		{
		case TagId.JPEGTABLES:
			length = values[0].ccnt();
			// An empty table list is refused without touching the context.
			if (length == 0)
			{
				return false;
			}
			context.coji = new byte[length];
			Buffer.BlockCopy(values[1].ccnz(), 0, context.coji, 0, length);
			context.cojj = length;
			tiff.ybu(66);
			break;
		case TagId.JPEGQUALITY:
			context.cojk = values[0].ccnt();
			return true;
		case TagId.JPEGCOLORMODE:
			context.cojl = (ColorMode2)values[0].ccnr();
			// Colour mode and photometric changes both rerun cokg, and photometric does so after
			// the base has stored the value.
			context.cokg();
			return true;
		case TagId.PHOTOMETRIC:
		{
			bool result = base.SetField(tiff, tag, values);
			context.cokg();
			return result;
		}
		case TagId.JPEGTABLESMODE:
			context.cojm = (CompressionFlags)values[0].ccnr();
			return true;
		case TagId.YCBCRSUBSAMPLING:
			// Marking cojn true here stops InitSubsampling from replacing an explicitly set value.
			context.cojn = true;
			return base.SetField(tiff, tag, values);
		case TagId.FAXRECVPARAMS:
			context.cojo = values[0].ccnt();
			break;
		case TagId.FAXSUBADDRESS:
			ByteSink2.ybq(out context.cojp, values[0].ToString());
			break;
		case TagId.FAXRECVTIME:
			context.cojq = values[0].ccnt();
			break;
		case TagId.FAXDCS:
			ByteSink2.ybq(out context.cojr, values[0].ToString());
			break;
		default:
			return base.SetField(tiff, tag, values);
		}
		// Only JPEGTABLES and the four fax tags reach this point, with the value already stored.
		// If ybs finds no key the call returns false, and otherwise the key's bit is set and the
		// directory is marked dirty.
		SortKey key = tiff.ybs(tag);
		if (key != null)
		{
			tiff.ybu((int)key.bwlr());
		}
		else
		{
			return false;
		}
		tiff.xzv |= ImageFlags.DirtyDirectory;
		return true;
	}

	public override TagValue[] GetField(ByteSink2 tiff, TagId tag)
	{
		SourceContext context = tiff.yac as SourceContext;
		TagValue[] result = null;
		switch (tag)
		{
		case TagId.JPEGTABLES:
			result = new TagValue[2];
			result[0].ccnp(context.cojj);
			result[1].ccnp(context.coji);
			break;
		case TagId.JPEGQUALITY:
			result = new TagValue[1];
			result[0].ccnp(context.cojk);
			break;
		case TagId.JPEGCOLORMODE:
			result = new TagValue[1];
			result[0].ccnp(context.cojl);
			break;
		case TagId.JPEGTABLESMODE:
			result = new TagValue[1];
			result[0].ccnp(context.cojm);
			break;
		case TagId.YCBCRSUBSAMPLING:
			InitSubsampling(tiff);
			return base.GetField(tiff, tag);
		case TagId.FAXRECVPARAMS:
			result = new TagValue[1];
			result[0].ccnp(context.cojo);
			break;
		case TagId.FAXSUBADDRESS:
			result = new TagValue[1];
			result[0].ccnp(context.cojp);
			break;
		case TagId.FAXRECVTIME:
			result = new TagValue[1];
			result[0].ccnp(context.cojq);
			break;
		case TagId.FAXDCS:
			result = new TagValue[1];
			result[0].ccnp(context.cojr);
			break;
		default:
			return base.GetField(tiff, tag);
		}
		return result;
	}

	public override void WriteFields(ByteSink2 tiff, Stream stream, MetadataWriter writer)
	{
		SourceContext context = tiff.yac as SourceContext;
		if (tiff.ybt(66))
		{
			// Each flagged field is formatted with a fixed table string, and JPEGTABLES reports
			// only its byte count.
			ByteSink2.ybq(stream, StringTable2.Lookup(-2076470888), new object[] { context.cojj });
		}
		if (tiff.ybt(67))
		{
			ByteSink2.ybq(stream, StringTable2.Lookup(-2076468996), new object[] { context.cojo });
		}
		if (tiff.ybt(68))
		{
			ByteSink2.ybq(stream, StringTable2.Lookup(-2076468469), new object[] { context.cojp });
		}
		if (tiff.ybt(69))
		{
			ByteSink2.ybq(stream, StringTable2.Lookup(-2076468426), new object[] { context.cojq });
		}
		if (tiff.ybt(70))
		{
			ByteSink2.ybq(stream, StringTable2.Lookup(-2076468406), new object[] { context.cojr });
		}
	}

	private static void InitSubsampling(ByteSink2 tiff)
	{
		SourceContext context = tiff.yac as SourceContext;
		context.coke(false, false);
		// Proceeds only when cojf.boyv() holds, no subsampling was set or derived earlier, and the
		// photometric is YCbCr.
		if (!context.cojf.boyv() || context.cojn || tiff.xzx.cwph != nnf.YCBCR)
		{
			return;
		}
		// Set before reading, so a failed read below is not retried on later calls.
		context.cojn = true;
		// yce() chooses whether ycc(0) or ycb(0) does the read, and if it fails the tag stays
		// unset.
		if (tiff.yce())
		{
			if (!tiff.ycc(0))
			{
				return;
			}
		}
		else if (!tiff.ycb(0))
		{
			return;
		}
		tiff.ybq(TagId.YCBCRSUBSAMPLING, new object[] { context.cojg, context.cojh });
		// On success, cojg and cojh become the tag's two values and xzz is reset to -1.
		tiff.xzz = -1;
	}
}
