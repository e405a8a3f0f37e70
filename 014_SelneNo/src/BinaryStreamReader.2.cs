/*
 * Reads little-endian metafile data from a wrapped stream, building integers, arrays, points,
 * rectangles, strings and colour values byte by byte. ReadFileHeader uses these readers to fill a
 * header in stream order. The array and byte readers first check the remaining length through
 * EnsureAvailable; the single-value readers do not. A separate handle pool hands out the lowest
 * released handle, or else a new increasing one. ResetHandles must run before AllocateHandle or
 * ReleaseHandle, since the free list starts null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class BinaryStreamReader
{
	private List<int> freeHandles;

	private int nextHandle;

	private readonly StreamContainer container;

	private long offset;

	internal BinaryStreamReader(Stream a)
	{
		container = new StreamContainer(a);
	}

	internal long GetPosition()
	{
		return GetStream().Position;
	}

	internal StreamContainer GetStream()
	{
		return container;
	}

	internal long GetOffset()
	{
		return offset;
	}

	internal void SetOffset(long a)
	{
		offset = a;
	}

	public bool CanRead(long a)
	{
		return GetOffset() + a <= GetStream().Length;
	}

	/// <summary>
	/// Divides the remaining bytes by the element size instead of multiplying the count, so a large
	/// count cannot overflow: with 10 bytes left and size 4, at most 2 elements pass, and a
	/// negative count also throws.
	/// </summary>
	private void EnsureAvailable(long count, int elementSize)
	{
		if (count < 0 || count > (GetStream().Length - GetStream().Position) / elementSize)
		{
			throw new EndOfStreamException();
		}
	}

	internal bool ReadFileHeader(EmfHeader a, bool b)
	{
		bool flag = false;
		// Streams under 9 bytes are rejected before anything is read.
		if (GetStream().Length < 9)
		{
			return false;
		}
		// Without a caller header, a temporary one is filled only to compute the validity result,
		// and the size fix-up below is skipped.
		if (a == null)
		{
			a = new EmfHeader();
			flag = true;
		}
		// A leading four-byte marker selects the extra context block; otherwise the four bytes are
		// pushed back, so the fixed fields start where the stream began.
		if (ReadUInt32() == 2596720087u)
		{
			a.SetIsEmfPlus(true);
			a.GetContext().azjm(ReadUInt16());
			a.GetContext().azjs(ReadRectangle());
			a.GetContext().azjo(ReadUInt16());
			a.GetContext().azjq(ReadInt32());
			a.GetContext().azjk(ReadUInt16());
		}
		else
		{
			GetStream().Seek(-4L, SelneNo.SeekOrigin.Current);
		}
		a.SetObjectType(ReadInt16());
		a.SetBitDepth(ReadInt16());
		a.SetColorTableSize(ReadInt16());
		a.SetImageSize(ReadUInt32());
		a.SetCompression(ReadUInt16());
		a.SetDataSize(ReadUInt32());
		a.SetColorCount(ReadInt16());
		bool result = a.IsValid(b);
		if (!flag)
		{
			// An object type of zero has one more 16-bit value after the fixed fields, which is
			// read and discarded.
			if (a.GetObjectType() == 0)
			{
				ReadInt16();
			}
			// Replaces the context size with its absolute width and height, so an extent of -200
			// becomes 200.
			a.GetContext().azjw(new Size(Math.Abs(a.GetContext().azjr().Width), Math.Abs(a.GetContext().azjr().Height)));
		}
		return result;
	}

	internal WmfRecord ReadWmfRecord()
	{
		return new WmfRecord
		{
			Size = ReadUInt32(), 
			RecordType = (WmfRecordType)ReadInt16()
		};
	}

	internal int ReadUInt16()
	{
		byte[] array = new byte[2u];
		GetStream().Read(array, 0, array.Length);
		// Bytes 0x34, 0x12 give 0x1234; the result is never negative.
		return (array[1] << 8) | array[0];
	}

	internal long ReadUInt32()
	{
		byte[] array = new byte[4u];
		GetStream().Read(array, 0, array.Length);
		// The uint cast and mask keep the long non-negative, so bytes FF FF FF FF give 4294967295
		// instead of -1.
		return 0xFFFFFFFFu & ((uint)((array[3] << 24) | (array[2] << 16) | (array[1] << 8) | array[0]));
	}

	internal short ReadInt16()
	{
		byte[] array = new byte[2u];
		GetStream().Read(array, 0, array.Length);
		// Same byte order as ReadUInt16, but the cast to short makes 0xFFFF read as -1.
		return (short)((array[1] << 8) | array[0]);
	}

	internal short[] ReadInt16Array(int a)
	{
		EnsureAvailable(a, 2);
		byte[] array = new byte[a * 2];
		GetStream().Read(array, 0, array.Length);
		short[] array2 = new short[a];
		for (int i = 0; i < a; i++)
		{
			array2[i] = (short)((array[i * 2 + 1] << 8) | array[i * 2]);
		}
		return array2;
	}

	internal int ReadInt32()
	{
		byte[] array = new byte[4u];
		GetStream().Read(array, 0, array.Length);
		// A last byte with its top bit set gives a negative result.
		return (array[3] << 24) | (array[2] << 16) | (array[1] << 8) | array[0];
	}

	internal int[] ReadInt32Array(int a)
	{
		EnsureAvailable(a, 4);
		byte[] array = new byte[a * 4];
		GetStream().Read(array, 0, array.Length);
		int[] array2 = new int[a];
		for (int i = 0; i < a; i++)
		{
			array2[i] = (array[i * 4 + 3] << 24) | (array[i * 4 + 2] << 16) | (array[i * 4 + 1] << 8) | array[i * 4];
		}
		return array2;
	}

	internal string ReadAnsiString(int a, out byte c1)
	{
		EnsureAvailable(a, 1);
		int num = a;
		// Odd lengths are padded to an even count: for a=5, six bytes are read, the first five are
		// decoded and the sixth is returned in c1; for an even a, c1 is 0.
		if (a % 2 > 0)
		{
			num = a + 1;
		}
		byte[] array = new byte[num];
		GetStream().Read(array, 0, num);
		c1 = ((num > a) ? array[a] : ((byte)0));
		return EncodingHelper.GetEncodingByCodePage(1250).GetString(array, 0, a);
	}

	internal string ReadNullTerminatedString(int a)
	{
		EnsureAvailable(a, 1);
		byte[] array = new byte[a];
		int num = 0;
		// Reads one byte at a time and stops after a zero byte or after a bytes; the zero is not
		// part of the returned text.
		while (num < a)
		{
			GetStream().Read(array, num, 1);
			if (array[num] == 0)
			{
				break;
			}
			num++;
		}
		// Padding depends on the requested length a, not on how many bytes were read, so an odd a
		// always consumes one extra byte.
		if (array.Length % 2 != 0)
		{
			GetStream().ReadByte();
		}
		return Encoding.UTF8.GetString(array, 0, num);
	}

	internal int[] ReadUInt16Array(long a)
	{
		EnsureAvailable(a, 2);
		int[] array = new int[a];
		for (int i = 0; i < a; i++)
		{
			array[i] = ReadUInt16();
		}
		return array;
	}

	/// <summary>
	/// The stream stores Y before X here, unlike ReadPoint.
	/// </summary>
	internal Point ReadPointYX()
	{
		return new Point
		{
			Y = ReadInt16(), 
			X = ReadInt16()
		};
	}

	internal Point ReadPoint()
	{
		return new Point(ReadInt16(), ReadInt16());
	}

	internal Point[] ReadPoints(int a)
	{
		// Each point takes two 16-bit values, hence the 4-byte element size; the values alternate
		// X then Y.
		EnsureAvailable(a, 4);
		short[] array = ReadInt16Array(a * 2);
		Point[] array2 = new Point[a];
		for (int i = 0; i < a; i++)
		{
			array2[i].X = array[i * 2];
			array2[i].Y = array[i * 2 + 1];
		}
		return array2;
	}

	internal Rectangle ReadRectangle()
	{
		short[] array = ReadInt16Array(4);
		// Turns four values into position plus size: 10,20,110,70 gives origin (10,20) and size
		// 100 by 50.
		return new Rectangle(array[0], array[1], array[2] - array[0], array[3] - array[1]);
	}

	internal Rectangle ReadRectangleReversed()
	{
		short[] array = ReadInt16Array(4);
		short num = array[0];
		short num2 = array[1];
		short num3 = array[2];
		short num4 = array[3];
		// The values are used in reverse: 10,20,0,5 gives origin (5,0), width 20-5=15 and height
		// 10-0=10.
		int width = num2 - num4;
		int height = num - num3;
		return new Rectangle(num4, num3, width, height);
	}

	internal byte[] ReadBytes(int a)
	{
		EnsureAvailable(a, 1);
		byte[] array = new byte[a];
		GetStream().Read(array, 0, a);
		return array;
	}

	internal byte ReadByte2()
	{
		return ReadBytes(1)[0];
	}

	internal int ReadColorRefWithAlpha(out byte a)
	{
		byte[] array = ReadBytes(4);
		a = array[3];
		// The first three bytes go to the high, middle and low colour bytes, and the top byte is
		// forced to all ones: hex 10 20 30 40 gives 0xFF102030, with 0x40 returned separately.
		return -16777216 | (array[0] << 16) | (array[1] << 8) | array[2];
	}

	internal int ReadColorRef()
	{
		byte[] array = ReadBytes(4);
		// Same layout as ReadColorRefWithAlpha, with the fourth byte ignored.
		return -16777216 | (array[0] << 16) | (array[1] << 8) | array[2];
	}

	internal int AllocateHandle()
	{
		HandleSearch search = new HandleSearch();
		search.candidate = -1;
		// Finds the smallest released handle; -1 means none has been found yet.
		foreach (int item in freeHandles)
		{
			if (item < search.candidate || search.candidate == -1)
			{
				search.candidate = item;
			}
		}
		// Removes one occurrence of that handle; with an empty list, nothing is removed.
		freeHandles.Remove(freeHandles.Find(search.MatchesCandidate));
		// Falls back to nextHandle and advances it: with free {3,1} the result is 1 and {3}
		// remains; with an empty list and nextHandle 0 the result is 0 and nextHandle becomes 1.
		search.candidate = ((search.candidate != -1) ? search.candidate : nextHandle++);
		return search.candidate;
	}

	internal void ReleaseHandle(int a)
	{
		// No duplicate check is made, so a handle released twice stays in the list twice.
		freeHandles.Add(a);
	}

	internal void ResetHandles()
	{
		freeHandles = new List<int>();
		nextHandle = 0;
	}

	/// <summary>
	/// Holds the candidate so that List.Find can compare against it through MatchesCandidate.
	/// </summary>
	private sealed class HandleSearch
	{
		public int candidate;

		public HandleSearch()
		{
		}

		internal bool MatchesCandidate(int a)
		{
			return a == candidate;
		}
	}
}
