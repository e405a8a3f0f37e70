/*
 * Decodes two-channel pixel rows into three-component float vectors, folding each pair of
 * quantized integers back into a normalized vector in DecodeNormal. Open accepts only a
 * 3-component FLOAT32 buffer. A one-byte bit depth is read either in DecodeRow or in
 * __nca304d0273f8cfef5b2e8181, depending on RuntimeInfo.dlwf(), before WriteSamples scales the
 * pairs with it. CreateFilter picks a resampler by ClassKind.
 */
using System;
using System.IO;
using ZenviNor.Cad.Bitmap;
using ZenviNor.Common;
using ZenviNor.Export;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Database;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Interfaces;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.MultiLeader;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.Classes;
using ZenviNor.FileFormats.Cad.Dwg.Data;
using ZenviNor.FileFormats.Cad.Dwg.Dbx;
using ZenviNor.FileFormats.Dxf.Sections.ObjectSection;
using ZenviNor.ImageOptions;
using ZenviNor.Internal;
using ZenviNor.MathClasses;
using ZenviNor.Sources;
using Aspose.Cad.FileFormats.Cad.Dwg.Dbx.Data;

internal sealed class PixelDecoder3 : PixelDecoder5
{
	/// <summary>
	/// Holds -1 until a bit-depth byte is read; WriteSamples and ViewportClipMode use whatever
	/// value was stored last.
	/// </summary>
	private int bitDepth = -1;

	public PixelDecoder3()
	{
	}

	protected override int GetChannelCount()
	{
		return 2;
	}

	public override bool Open(BaseIdHandler bar, int count)
	{
		if (base.Open(bar, count))
		{
			// Requires 3 components of FLOAT32, matching the three floats WriteSamples produces
			// per sample.
			if (GetBuffer().caap() != 3)
			{
				return NumericHelpers.AlwaysFalse();
			}
			return GetBuffer().caar() == ArrayElementType.FLOAT32 || NumericHelpers.AlwaysFalse();
		}
		return NumericHelpers.AlwaysFalse();
	}

	public override bool DecodeRow(int[] indices, ByteReader pr)
	{
		// Only one of DecodeRow and __nca304d0273f8cfef5b2e8181 reads the bit-depth byte: this one
		// when dlwf() is below 20, the other when it is 20 or more.
		if (RuntimeInfo.dlwf() < 20)
		{
			byte code;
			if (!pr.Read(out code))
			{
				return NumericHelpers.AlwaysFalse();
			}
			bitDepth = code;
		}
		return base.DecodeRow(indices, pr);
	}

	public override bool __nca304d0273f8cfef5b2e8181(int[] indices, ByteReader pr)
	{
		if (RuntimeInfo.dlwf() >= 20)
		{
			byte code;
			if (!pr.Read(out code))
			{
				return false;
			}
			bitDepth = code;
		}
		ViewportClipMode sortLevelsEncoder = new ViewportClipMode(bitDepth);
		return sortLevelsEncoder.Populate(SyncBuffer());
	}

	protected override bool WriteSamples(int count)
	{
		// Two ints per sample, matching GetChannelCount's 2, so count samples span count * 2
		// entries.
		IntView data = IntView.Wrap(SyncBuffer().ednd().clas(), 0, count * 2);
		// The largest code for the bit depth, e.g. 255 for 8 bits; DecodeQuantizedNormal then
		// divides by 254, so code 127 maps to 0.5.
		float s = (1 << bitDepth) - 1;
		int nComponents = GetBuffer().caap();
		// The output index steps by 4 per component, 12 for the 3 components Open requires; v is
		// overwritten for every sample.
		int bstride = 4 * nComponents;
		float[] v = new float[3];
		int j = 0;
		int i = 0;
		for (int k = 0; k < count; k++)
		{
			int ss = data[j++];
			int tt = data[j++];
			DecodeQuantizedNormal(ss, tt, s, v);
			GetBuffer().ednd().clai(i, v);
			i += bstride;
		}
		return true;
	}

	private void DecodeNormal(float x, float y, float[] result)
	{
		float s = x;
		float t = y;
		float p = s + t;
		float m = s - t;
		float flip = 1f;
		// Points outside the diamond |s+t-1| <= 0.5, |s-t| <= 0.5 are reflected into it with a
		// negative h: (0.5, 0.5) gives (1, 0, 0), while each corner, e.g. (0, 0), maps to (0.5,
		// 0.5) and gives (-1, 0, 0).
		if (!(p >= 0.5f) || !(p <= 1.5f) || !(m >= -0.5f) || !(m <= 0.5f))
		{
			flip = -1f;
			if (p <= 0.5)
			{
				s = 0.5f - y;
				t = 0.5f - x;
			}
			else if (p >= 1.5f)
			{
				s = 1.5f - y;
				t = 1.5f - x;
			}
			else if (m <= -0.5f)
			{
				s = y - 0.5f;
				t = x + 0.5f;
			}
			else
			{
				s = y + 0.5f;
				t = x - 0.5f;
			}
			p = s + t;
			m = s - t;
		}
		float az = 2f * s - 1f;
		float bz = 2f * t - 1f;
		float h = Math.Min(Math.Min(2f * p - 1f, 3f - 2f * p), Math.Min(2f * m + 1f, 1f - 2f * m)) * flip;
		float n = h * h + az * az + bz * bz;
		// Guards the square root and division against a near-zero length by returning the zero
		// vector.
		if (n < 1E-06)
		{
			result[0] = 0f;
			result[1] = 0f;
			result[2] = 0f;
		}
		else
		{
			float inv = 1f / (float)Math.Sqrt(n);
			result[0] = h * inv;
			result[1] = az * inv;
			result[2] = bz * inv;
		}
	}

	private void DecodeQuantizedNormal(int s, int t, float range, float[] result)
	{
		// range arrives as 2^bitDepth - 1 and drops by one more, so each coordinate becomes code /
		// (2^bitDepth - 2).
		range -= 1f;
		DecodeNormal((float)s / range, (float)t / range, result);
	}

	protected override ResamplerBase2 CreateFilter(TransformKind bitStr, ClassKind type2flag)
	{
		// ClassKind 2 casts the data source to DeltaRecordBase, throwing if it is not one, and
		// uses a PointTransformer; 3 uses the source as is with a ShapeTransformer; any other kind
		// yields null.
		if (type2flag == (ClassKind)2)
		{
			DeltaRecordBase parser = (DeltaRecordBase)GetDataSource();
			ResamplerBase2 result = ResamplerBase2.Create((BaseIdHandler)parser, bitStr, GetIndex(), new PointTransformer());
			return result;
		}
		if (type2flag == (ClassKind)3)
		{
			return ResamplerBase2.Create(GetDataSource(), bitStr, GetIndex(), new ShapeTransformer());
		}
		return null;
	}
}
