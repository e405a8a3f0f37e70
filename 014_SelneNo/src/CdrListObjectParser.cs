/*
 * Parses a list record into a CdrListObjects. A short header gives the list size, the entry count
 * and the start of an offset table and a type table, and each entry is then read at its own offset
 * and handled by its type. Child objects come from the header's object factory and a handler per
 * object, while style, clip and opacity values are gathered along the way. The LayoutMajor value
 * on the shared header decides whether the list is filed under a power-clip group and hidden. On
 * the normal path the stream is left at the list's end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrListObjectParser : RecordProcessorBase
{
	public CdrListObjectParser()
		:
		base()
	{
	}
	
	/// <summary>
	/// The current stream position is taken as the record start, and every offset in the record is
	/// relative to it.
	/// </summary>
	protected override void ProcessRecord(CdrBinaryReader reader, CdrReader header, CdrObject obj, int size)
	{
		CdrListObjects cdrListObjects = obj as CdrListObjects;
		if (cdrListObjects == null)
		{
			return;
		}
		long position = reader.GetStream().Position;
		long length = reader.GetStream().Length;
		if (position >= length)
		{
			return;
		}
		// Clamp size so the record does not reach past the stream end; e.g. length 1000, position
		// 900 and size 200 give 1000 - 200 = 800 < 900, so size becomes 100.
		if (size > length || checked(length - size) < position)
		{
			size = checked((int)(length - position));
		}
		int listSize = reader.ReadIntByWidthCompat(header.BitDepth);
		int count = reader.ReadIntByWidthCompat(header.BitDepth);
		int offsetsStart = reader.ReadIntByWidthCompat(header.BitDepth);
		// A table that starts at or past the clamped size cannot be read, so the record is dropped
		// without seeking to its end.
		if (offsetsStart >= size)
		{
			return;
		}
		int typesStart = reader.ReadIntByWidthCompat(header.BitDepth);
		if (typesStart >= size)
		{
			return;
		}
		// Cap count at the 4-byte slots after the offset table start; e.g. size 100 and
		// offsetsStart 60 allow at most 10 entries.
		if (count > (size - offsetsStart) / 4)
		{
			count = (size - offsetsStart) / 4;
		}
		int listType = reader.ReadIntByWidthCompat(header.BitDepth);
		if (listType == 38)
		{
			cdrListObjects.LoadToLastChild = true;
		}
		int[] offsets = new int[count];
		int[] types = new int[count];
		int index = 0;
		reader.GetStream().Seek(position + offsetsStart, SeekOrigin.Begin);
		while (index < count)
		{
			offsets[index] = reader.ReadIntByWidthCompat(header.BitDepth);
			index++;
		}
		reader.GetStream().Seek(position + typesStart, SeekOrigin.Begin);
		// Types are filled backward: with three entries the values read in order land in types[2],
		// types[1] and types[0].
		while (index > 0)
		{
			index--;
			types[index] = reader.ReadIntByWidthCompat(header.BitDepth);
		}
		int fillId = 0;
		int outlineId = 0;
		int styleId = 0;
		short clipId = 0;
		int opacityFillId = 0;
		// current holds the last created child; while it is a container, later children nest
		// inside it, otherwise they go into the list itself.
		CdrObject current = cdrListObjects;
		CdrListObjects powerClipList;
		for (int i = 0; i < types.Length; i++)
		{
			reader.GetStream().Seek(position + offsets[i], SeekOrigin.Begin);
			CdrObjectContainer cdrObjectContainer = ((current is CdrObjectContainer) ? ((CdrObjectContainer)current) : cdrListObjects);
			switch (types[i])
			{
			case 30:
				current = CreateChildObject(reader, header, cdrObjectContainer, listSize, listType);
				break;
			case 11000:
				current = CreateChildObject(reader, header, cdrObjectContainer, listSize, 11000);
				break;
			case 5000:
				current = CreateChildObject(reader, header, cdrObjectContainer, listSize, 5000);
				break;
			case 20:
				if (header.Version >= 400)
				{
					fillId = reader.ReadInt32();
				}
				break;
			case 10:
				if (header.Version >= 400)
				{
					outlineId = reader.ReadInt32();
				}
				break;
			case 200:
				styleId = reader.ReadIntByWidthCompat(header.BitDepth);
				break;
			// Opacity is stored in thousandths, so 500 gives 0.5; the bytes skipped before it
			// differ below and from version 1300.
			case 8000:
				if (header.Version < 1300)
				{
					reader.GetStream().Seek(10L, SeekOrigin.Current);
					cdrListObjects.Opacity = (double)reader.ReadInt16() / 1000.0;
					break;
				}
				reader.GetStream().Seek(4L, SeekOrigin.Current);
				int opacityKind = reader.ReadInt32();
				reader.GetStream().Seek(6L, SeekOrigin.Current);
				cdrListObjects.Opacity = (double)reader.ReadInt16() / 1000.0;
				// For kinds above 106 an encoded opacity and an opacity fill id follow; the
				// encoded value replaces the opacity only when that read as 0, and DecodeOpacity's
				// percentage is divided by 100, e.g. 25 gives 0.25.
				if (opacityKind > 106)
				{
					reader.GetStream().Seek(57L, SeekOrigin.Current);
					int opacityValue = reader.ReadInt32();
					if (cdrListObjects.Opacity == 0.0)
					{
						cdrListObjects.Opacity = (double)DecodeOpacity(opacityValue) / 100.0;
					}
					reader.GetStream().Seek(36L, SeekOrigin.Current);
					opacityFillId = reader.ReadInt16();
				}
				break;
			case 100:
				if (header.Version < 400)
				{
					ReadTransforms(reader, header, cdrListObjects);
				}
				break;
			case 19130:
				cdrListObjects.PageWidth = reader.ReadLength(header.BitDepth);
				cdrListObjects.PageHeight = reader.ReadLength(header.BitDepth);
				break;
			// LayoutMajor sits on the shared header, so it carries into later records until one of
			// the cases below sets it back to 0.
			case 3500:
				header.LayoutMajor = (short)reader.ReadInt32();
				break;
			// Adding 1 turns a stored 0 into clip id 1, keeping it apart from the initial 0 that
			// means no clip entry. Once as many clip ids are recorded as there are power-clip
			// groups, LayoutMajor is cleared.
			case 8005:
				if (!header.SkipPageObjects)
				{
					clipId = (short)(reader.ReadInt32() + 1);
					header.Document.ClipIds.Add(clipId);
					if (header.Document.ClipIds.Count >= header.Document.PowerClips.Count)
					{
						header.LayoutMajor = 0;
					}
				}
				break;
			case 8500:
			case 19201:
			case 40050:
				if (!header.SkipPageObjects)
				{
					header.LayoutMajor = 0;
				}
				break;
			}
		}
		ApplyStyleIds(fillId, opacityFillId, outlineId, styleId, cdrListObjects);
		if (!header.SkipPageObjects)
		{
			// The clip id goes to the last created child, and only when that child is a graphic
			// object.
			if (clipId != 0 && current is CdrGraphicObject)
			{
				((CdrGraphicObject)current).ClipId = clipId;
			}
			// A nonzero LayoutMajor files this record under that key, at the front of an existing
			// group or in a new one, and marks the list hidden.
			if (header.LayoutMajor != 0)
			{
				if (header.Document.PowerClips.ContainsKey(header.LayoutMajor))
				{
					header.Document.PowerClips[header.LayoutMajor].Childs.Insert(0, obj);
				}
				else
				{
					powerClipList = new CdrListObjects();
					powerClipList.Childs.Add(obj);
					header.Document.PowerClips.Add(header.LayoutMajor, powerClipList);
				}
				cdrListObjects.Hidden = true;
			}
		}
		reader.GetStream().Seek(position + listSize, SeekOrigin.Begin);
	}
	
	/// <summary>
	/// Builds one matrix for an old-format entry. Versions 300 to 399 read an offset 10 bytes in
	/// and jump there from the entry start; earlier versions read in place, each offset being a
	/// length plus a fixed-point correction in thousandths.
	/// </summary>
	private void ReadTransforms(CdrBinaryReader reader, CdrReader cdrHeader, CdrListObjects resultList)
	{
		if (cdrHeader.Version >= 400)
		{
			return;
		}
		double x = 0.0;
		double rotateAngle = 0.0;
		double offsetX = 0.0;
		double scaleX = 0.0;
		double scaleY = 0.0;
		double offsetY = 0.0;
		if (cdrHeader.Version >= 300)
		{
			long position = reader.GetStream().Position;
			reader.GetStream().Seek(10L, SeekOrigin.Current);
			int offset = reader.ReadIntByWidthCompat(cdrHeader.BitDepth);
			reader.GetStream().Seek(position + offset, SeekOrigin.Begin);
			x = reader.ReadFixed16();
			rotateAngle = reader.ReadFixed16();
			offsetX = (double)reader.ReadInt32() / 1000.0;
			scaleX = reader.ReadFixed16();
			scaleY = reader.ReadFixed16();
			offsetY = (double)reader.ReadInt32() / 1000.0;
		}
		else
		{
			offsetX = reader.ReadLength(cdrHeader.BitDepth);
			offsetY = reader.ReadLength(cdrHeader.BitDepth);
			x = reader.ReadFixed16();
			rotateAngle = reader.ReadFixed16();
			offsetX += (double)reader.ReadFixed16() / 1000.0;
			scaleX = reader.ReadFixed16();
			scaleY = reader.ReadFixed16();
			offsetY += (double)reader.ReadFixed16() / 1000.0;
		}
		CdrTransforms cdrTransforms = new CdrTransforms();
		cdrTransforms.Transforms = new List<SelneNo.Matrix>();
		cdrTransforms.Transforms.Add(new SelneNo.Matrix((float)x, (float)rotateAngle, (float)scaleX, (float)scaleY, (float)offsetX, (float)offsetY));
		resultList.AddChildObject(cdrTransforms);
	}
	
	/// <summary>
	/// All four ids are written only if fill, outline or style is nonzero; an opacity fill id of 5
	/// with the other three at 0 is dropped.
	/// </summary>
	private void ApplyStyleIds(int fillId, int opacityFillId, int outLineId, int styleId, CdrListObjects resultList)
	{
		if (fillId != 0 || outLineId != 0 || styleId != 0)
		{
			resultList.FillId = fillId;
			resultList.OpacityFillId = opacityFillId;
			resultList.OutLineId = outLineId;
			resultList.StyleId = styleId;
		}
	}
	
	/// <summary>
	/// The object is returned even when no handler exists, and then it is not added to the
	/// container. A null from the factory comes back as null, and the caller then uses the list as
	/// the container.
	/// </summary>
	private CdrObject CreateChildObject(CdrBinaryReader reader, CdrReader cdrHeader, CdrObjectContainer listObjects, int propertiesListSize, int tagId)
	{
		CdrObject cdrObject = cdrHeader.GetObjectFactory().CreateObject(tagId);
		if (cdrObject != null)
		{
			cdrObject.Document = listObjects.Document;
			RecordProcessorBase processor = CdrObjectFactory2.CreateHandler(cdrObject);
			if (processor != null)
			{
				processor.ApplyWithState(reader, cdrHeader, cdrObject, propertiesListSize);
				listObjects.AddChildObject(cdrObject);
			}
		}
		return cdrObject;
	}
	
	/// <summary>
	/// Maps the value to a percentage in ten bands: 0 gives 0, the first band runs from 1 to 10 in
	/// nine steps, and each later band adds up to 10 to its base. Any other value below the first
	/// band, and any value at or past the last bound, gives 100. E.g. 1077477376 is 327680 above
	/// 1077149696; the step is 655360 / 10 = 65536, so the result is 20 + 5 = 25.
	/// </summary>
	private int DecodeOpacity(int sizeVal)
	{
		if (sizeVal == 0)
		{
			return 0;
		}
		if (sizeVal >= 1072693248 && sizeVal < 1076101120)
		{
			if (sizeVal == 1072693248)
			{
				return 1;
			}
			return 1 + Interpolate(1072693248, 1076101120, 9, sizeVal);
		}
		if (sizeVal >= 1076101120 && sizeVal < 1077149696)
		{
			return 10 + Interpolate(1076101120, 1077149696, 10, sizeVal);
		}
		if (sizeVal >= 1077149696 && sizeVal < 1077805056)
		{
			return 20 + Interpolate(1077149696, 1077805056, 10, sizeVal);
		}
		if (sizeVal >= 1077805056L && sizeVal < 1078198272)
		{
			return 30 + Interpolate(1077805056, 1078198272, 10, sizeVal);
		}
		if (sizeVal >= 1078198272 && sizeVal < 1078525952)
		{
			return 40 + Interpolate(1078198272, 1078525952, 10, sizeVal);
		}
		if (sizeVal >= 1078525952 && sizeVal < 1078853632)
		{
			return 50 + Interpolate(1078525952, 1078853632, 10, sizeVal);
		}
		if (sizeVal >= 1078853632 && sizeVal < 1079083008)
		{
			return 60 + Interpolate(1078853632, 1079083008, 10, sizeVal);
		}
		if (sizeVal >= 1079083008 && sizeVal < 1079246848)
		{
			return 70 + Interpolate(1079083008, 1079246848, 10, sizeVal);
		}
		if (sizeVal >= 1079246848 && sizeVal < 1079410688)
		{
			return 80 + Interpolate(1079246848, 1079410688, 10, sizeVal);
		}
		if (sizeVal >= 1079410688 && sizeVal < 1079574528)
		{
			return 90 + Interpolate(1079410688, 1079574528, 10, sizeVal);
		}
		return 100;
	}
	
	/// <summary>
	/// Counts the steps of (to - from) / count between from and val; Math.Round sends exact halves
	/// to the even neighbour.
	/// </summary>
	private int Interpolate(int from, int to, int count, int val)
	{
		double step = (double)(to - from) / (double)count;
		return (int)Math.Round((double)(val - from) / step);
	}
}
