/*
 * Holds three pieces that share no state: pass-through and sign-bit helpers for ints, a table that
 * maps entry ids to stream positions, and a base class whose static parser turns a two-token
 * setting into a ParsedCommand. OffsetTable2 reads its id/offset pairs once, when it is built, and
 * later seeks the shared ExecutionContext to one entry. ParseRequest first registers the Headers
 * table in the config and then reads a setting whose key is also Headers[2][0].
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal static class IntBitHelpers
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int PassInt(int value) => value;
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int PassIntB(int value) => value;
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int PassIntC(int value) => value;
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int SetSignBit(int value) => value | int.MinValue;
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int SetSignBitB(int value) => value | int.MinValue;
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int PassIntD(int value) => value;
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int SetSignBitC(int value) => value | int.MinValue;
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int SetSignBitD(int value) => value | int.MinValue;
}

internal sealed class OffsetTable2
{
	private readonly NamedItemCollection _items;
	private readonly ExecutionContext _context;
	private readonly long _dataOffset;
	private readonly Dictionary<long, long> _offsets = new Dictionary<long, long>();

	/// <summary>
	/// The context must be attached to the trimmed reader before LoadOffsets, because LoadOffsets
	/// reads its pairs through the context starting at position 0.
	/// </summary>
	internal OffsetTable2(TrimmingStream stream, ExecutionContext context)
	{
		ByteReader3 reader = stream.CreateTrimmedCopy();
		_items = reader.etwy();
		_context = context;
		_context.ejsl(reader);
		_dataOffset = ReadDataOffset();
		LoadOffsets();
	}

	private long ReadEntryCount()
	{
		string key = StringTable2.Lookup(-2076887274);
		if (_items.Items().ContainsKey(key))
		{
			return (_items.Items()[key] as FrameMarker).bzec();
		}
		throw new InvalidOperationException(StringTable2.Lookup(-2076713223));
	}

	private long ReadDataOffset()
	{
		string key = StringTable2.Lookup(-2076733133);
		if (_items.Items().ContainsKey(key))
		{
			FrameMarker marker = _items.Items()[key] as FrameMarker;
			if (marker != null)
			{
				return marker.bzec();
			}
		}
		throw new InvalidOperationException(StringTable2.Lookup(-2076713223));
	}

	/// <summary>
	/// Stored offsets are relative to _dataOffset, so an entry stored at 40 with a data offset of
	/// 1000 is read from 1040; an unknown id throws.
	/// </summary>
	internal BitmapSourceBase SeekEntry(long id)
	{
		if (_offsets.ContainsKey(id))
		{
			long offset = _offsets[id];
			_context.ejsl(offset + _dataOffset);
			return _context.ejso(true);
		}
		throw new InvalidOperationException(StringTable2.Lookup(-2076713223));
	}

	/// <summary>
	/// Entries come as id/offset pairs. If an id is not a FrameMarker, the paired value is still
	/// read and dropped so the stream stays aligned. A pair whose offset is not a FrameMarker is
	/// dropped, and a repeated id keeps its last offset.
	/// </summary>
	private void LoadOffsets()
	{
		_context.ejsl(0L);
		long count = ReadEntryCount();
		for (int i = 0; i < count; i++)
		{
			FrameMarker id = _context.ejso(true) as FrameMarker;
			if (id == null)
			{
				_context.ejso(true);
				continue;
			}
			FrameMarker offset = _context.ejso(true) as FrameMarker;
			if (offset != null)
			{
				_offsets[id.bzec()] = offset.bzec();
			}
		}
	}
}

internal abstract class ProtocolHandlerBase : ForwardingWrapper, IRowCollection, IRangeChecker, ICounterSet, IIntRange, ICellCollection2
{
	private static readonly string[][] Headers = new string[][]
	{
		new string[] { StringTable2.Lookup(-2076498774), StringTable2.Lookup(-2076536139), StringTable2.Lookup(-2076536114), StringTable2.Lookup(-2076985968) },
		new string[] { StringTable2.Lookup(-2076535423), StringTable2.Lookup(-2076535361), StringTable2.Lookup(-2076535382), StringTable2.Lookup(-2076282776) },
		new string[] { StringTable2.Lookup(-2076535767), StringTable2.Lookup(-2076535772), StringTable2.Lookup(-2076535728), StringTable2.Lookup(-2076501641) }
	};

	protected internal ProtocolHandlerBase(ICounterSet inner) : base(inner)
	{
	}

	public abstract int RowCount();
	public abstract int ItemCount();
	public abstract bool IsValidPair(int first, int second);
	public abstract ListLevelBase InsertCell(int index, ListLevelBase cell);
	public abstract int GetCellIndex(int index);
	public abstract ConvolutionBase[] GetRows(int start, int count);
	public abstract ConvolutionBase[] GetRowSlice(int start, int count);
	public abstract CellRange GetRange(int start, int count);
	public abstract int CountRows(int start, int count);
	public abstract ListLevelBase SetCell(int index, ListLevelBase cell);
	public abstract int GetIndexOf(int value);
	public abstract int GetCellSpan(int start, int count);
	public abstract int CountColumns(int start, int count);

	public static string[][] GetHeaders()
	{
		return Headers;
	}

	/// <summary>
	/// Throws if the setting is absent or does not yield exactly two tokens. Both tokens must parse
	/// to 0 or 1, and a log entry at level 2 is written when either of them is 1.
	/// </summary>
	public static ProtocolHandlerBase ParseRequest(IExtendedCounterSet counters, ConfigStore config, DocumentLayoutSet layouts)
	{
		config.bsam('W', ConfigStore.bsaq(Headers));
		_ = layouts.ImageEncoder.crnl();

		string settingKey = StringTable2.Lookup(-2076535767);
		if (config.bsam(settingKey) == null)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076535020));
		}

		ErrorReporter2.TextTokenizer tokenizer = new ErrorReporter2.TextTokenizer(config.bsam(settingKey));
		if (tokenizer.edqp() != 2)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076534927));
		}

		int first = ReadBinaryValue(tokenizer, -2076534867, -2076534800);
		int second = ReadBinaryValue(tokenizer, -2076535238, -2076535220);

		if (first != 0 || second != 0)
		{
			Logger2.bkad().aogh(2, StringTable2.Lookup(-2076535152));
		}
		return new ParsedCommand(counters, layouts, first, second);
	}

	/// <summary>
	/// int.Parse format errors are rethrown as ArgumentException with the token added to the
	/// message; any other parse exception passes through unchanged. Values outside 0..1 throw with
	/// the range message.
	/// </summary>
	private static int ReadBinaryValue(ErrorReporter2.TextTokenizer tokenizer, int formatMessageId, int rangeMessageId)
	{
		string token = tokenizer.edqn();
		int value;
		try
		{
			value = int.Parse(token);
		}
		catch (FormatException ex)
		{
			throw new ArgumentException(StringTable2.Lookup(formatMessageId) + token, ex);
		}
		if (value < 0 || value > 1)
		{
			throw new ArgumentException(StringTable2.Lookup(rangeMessageId));
		}
		return value;
	}
}
