/*
 * Keeps an open handle and live state for each numbered file in a watched directory, and answers
 * reads by slot index. The constructor picks the first of two directories that exists, hooks the
 * create and delete events, and scans the files already there. LoadEntry opens and checks each
 * file, BuildMaps numbers its axes, hats and buttons, and Poll drains pending events into the
 * entry's state. Scanning, the watcher events and ReadState change the entries table under
 * syncRoot. Release closes a handle when its file is deleted or the cache is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class FileWatchCache : IEntryReader
{
	private bool disposed;
	private readonly object syncRoot = new object();
	private readonly FileSystemWatcher watcher = new FileSystemWatcher();
	private readonly EntryTable<CacheEntry> entries = new EntryTable<CacheEntry>();

	public FileWatchCache()
	{
		// When neither directory exists, nothing is watched or loaded.
		string path = Directory.Exists(primaryDirectory) ? primaryDirectory : Directory.Exists(fallbackDirectory) ? fallbackDirectory : string.Empty;
		if (!string.IsNullOrEmpty(path))
		{
			watcher.Path = path;
			watcher.Created += new FileSystemEventHandler(this.OnCreated);
			watcher.Deleted += new FileSystemEventHandler(OnDeleted);
			watcher.EnableRaisingEvents = true;
			ScanDirectory(path);
		}
	}

	/// <summary>
	/// Rows are up, centred and down; columns are left, centred and right. GetMove indexes the
	/// table with values 0 to 2.
	/// </summary>
	private static readonly Direction2[,] moves = new Direction2[,]
	{
		{ Direction2.UpLeft, Direction2.Up, Direction2.UpRight },
		{ Direction2.Left, Direction2.Centered, Direction2.Right },
		{ Direction2.DownLeft, Direction2.Down, Direction2.DownRight },
	};

	private static readonly string primaryDirectory = StringTable.GetString(1246029416);
	private static readonly string fallbackDirectory = StringTable.GetString(1246029407);

	private void ScanDirectory(string directory)
	{
		CacheEntry entry;
		lock (syncRoot)
		{
			var files = Directory.GetFiles(directory);
			for (int i = 0; i < files.Length; i++)
			{
				entry = this.LoadEntry(files[i]);
				if (entry != null)
				{
					entries.Add(entry.Index, entry);
				}
			}
		}
	}

	private int ParseIndex(string fileName)
	{
		int index;
		// The characters from position 5 onward must parse as an int. A name without the prefix,
		// or with a tail that is not a number, gives -1, which callers reject.
		return fileName.StartsWith(StringTable.GetString(1246029396)) ? (int.TryParse(fileName.Substring(5), out index) ? index : -1) : -1;
	}

	private void OnCreated(object sender, FileSystemEventArgs e)
	{
		lock (syncRoot)
		{
			var entry = this.LoadEntry(e.FullPath);
			if (entry != null)
			{
				entries.Add(entry.Index, entry);
			}
		}
	}

	private void OnDeleted(object sender, FileSystemEventArgs e)
	{
		lock (syncRoot)
		{
			string fileName = Path.GetFileName(e.FullPath);
			int index = ParseIndex(fileName);
			if (index != -1)
			{
				var entry = entries.Find(index);
				if (entry != null)
				{
					// Release removes the entry from the table and also closes its handle.
					this.Release(entry);
				}
			}
		}
	}

	private System.Guid CreateGuid(VolumeInfo info, string name)
	{
		int offset;
		var bytes = new byte[16];
		{
			offset = 0;
			int i;
			// The first four bytes hold the bus type, most significant byte first on a
			// little-endian host.
			var busType = BitConverter.GetBytes((int)info.BusType);
			bytes[offset++] = busType[3];
			bytes[offset++] = busType[2];
			bytes[offset++] = busType[1];
			bytes[offset++] = busType[0];
			// When vendor, product and version are all non-zero, each adds two bytes and then two
			// zeros, filling bytes 4 to 15. The vendor bytes are swapped; the product and version
			// bytes keep BitConverter order.
			if (info.Vendor != 0 && info.Product != 0 && info.Version != 0)
			{
				var vendor = BitConverter.GetBytes(info.Vendor);
				var product = BitConverter.GetBytes(info.Product);
				var version = BitConverter.GetBytes(info.Version);
				bytes[offset++] = vendor[1];
				bytes[offset++] = vendor[0];
				bytes[offset++] = 0;
				bytes[offset++] = 0;
				bytes[offset++] = product[0];
				bytes[offset++] = product[1];
				bytes[offset++] = 0;
				bytes[offset++] = 0;
				bytes[offset++] = version[0];
				bytes[offset++] = version[1];
				bytes[offset++] = 0;
				bytes[offset++] = 0;
			}
			else
			{
				// Otherwise up to twelve name characters are copied, each cut to its low byte. The
				// name "Pad" fills bytes 4 to 6 and leaves the rest zero.
				for (i = 0; i < bytes.Length - offset && i < name.Length; ++i)
				{
					bytes[offset + i] = (byte)name[i];
				}
			}
		}
		return new System.Guid(bytes);
	}

	private static unsafe bool TestBit(byte* bits, int bit)
	{
		// Bits are numbered from the least significant bit of byte 0, so bit 11 is mask 0x08 in
		// byte 1.
		int byteIndex = bit / 8;
		int bitIndex = bit % 8;
		return (bits[byteIndex] & (1 << bitIndex)) != 0;
	}

	private static unsafe void BuildMaps(CacheEntry entry, byte* axisBits, int axisLength, byte* buttonBits, int buttonLength, out int axisCount, out int buttonCount, out int hatCount)
	{
		axisCount = 0;
		buttonCount = 0;
		hatCount = 0;
		// Axis codes run up to 63 or the bitmap size. An axis counts only when its bit is set and
		// its range query succeeds. Codes 16 to 23 are numbered as hats and all others as axes,
		// each in its own sequence. So codes 0, 1, 16 and 17 become axes 0 and 1 and hats 0 and 1.
		for (int code = 0; code < 64 && code < axisLength * 8; code++)
		{
			var key = (SlotKey)code;
			var present = true;
			present &= TestBit(axisBits, code);
			ValueRecord record;
			present &= NativeMethods.Query(entry.Handle, key, out record) >= 0;
			if (present)
			{
				if (code >= 16 && code <= 23)
				{
					entry.Axes.Add(key, new PageSlot { Code = (StepCode)(0 + hatCount++), Record = record });
				}
				else
				{
					entry.Axes.Add(key, new PageSlot { Code = (StepCode)axisCount++, Record = record });
				}
			}
		}
		// Buttons get consecutive numbers in code order, so the lowest set bit becomes button 0.
		for (int code = 0; code < 768 && code < buttonLength * 8; code++)
		{
			if (TestBit(buttonBits, code))
			{
				entry.Buttons.Add((ValueKey)code, (SlotIndex)(buttonCount++));
			}
		}
	}

	private unsafe CacheEntry LoadEntry(string path)
	{
		bool valid;
		int handle;
		CacheEntry entry = null;
		var index = ParseIndex(Path.GetFileName(path));
		// Names without a valid index are skipped before anything is opened.
		if (index >= 0)
		{
			handle = -1;
			try
			{
				handle = NativeFile.Open(path, Step.NonBlocking);
				if (handle == -1)
				{
					return null;
				}
				// Three bitmaps are read: 4 bytes for RecordType.Sync, 8 for Absolute and 96 for
				// Key.
				byte* typeBits = stackalloc byte[4];
				byte* axisBits = stackalloc byte[8];
				byte* buttonBits = stackalloc byte[96];
				{
					valid = true;
					valid &= NativeMethods.Query(handle, RecordType.Sync, 4, new IntPtr(typeBits)) >= 0;
					valid &= NativeMethods.Query(handle, RecordType.Absolute, 8, new IntPtr(axisBits)) >= 0;
					valid &= NativeMethods.Query(handle, RecordType.Key, 96, new IntPtr(buttonBits)) >= 0;
					// The file is accepted only if every query succeeds, type bits 1 and 3 are
					// set, and axis codes 0 and 1 are present.
					valid &= TestBit(typeBits, 1);
					valid &= TestBit(typeBits, 3);
					valid &= TestBit(axisBits, 0);
					valid &= TestBit(axisBits, 1);
					string name;
					valid &= NativeMethods.Query(handle, out name) >= 0;
					VolumeInfo info;
					valid &= NativeMethods.Query(handle, out info) >= 0;
					if (valid)
					{
						entry = new CacheEntry
						{
							Handle = handle,
							Index = index,
							State = default(ResultBuffer),
							Name = name,
							Id = CreateGuid(info, name)
						};
						int axes, buttons, hats;
						BuildMaps(entry, axisBits, 8, buttonBits, 96, out axes, out buttons, out hats);
						entry.Capabilities = new TimingInfo(axes, buttons, hats, false);
						// The first Poll moves events already queued on the handle into the new
						// state.
						this.Poll(entry);
					}
				}
				// This log line is written whether or not the checks passed.
				Logger.Write(StringTable.GetString(1246029376), new object[] { path });
			}
			catch (Exception ex)
			{
				Logger.Write(StringTable.GetString(1246029351), new object[] { ex.ToString() });
			}
			finally
			{
				// The handle is closed here unless an entry now owns it; a successful entry keeps
				// it until Release.
				if (entry == null && handle != -1)
				{
					NativeFile.Close(handle);
				}
			}
		}
		return entry;
	}

	private void Release(CacheEntry entry)
	{
		entries.Remove(entry.Index);
		NativeFile.Close(entry.Handle);
		entry.Handle = -1;
		entry.State = default(ResultBuffer);
		entry.Capabilities = default(TimingInfo);
	}

	private Move GetMove(int row, int column)
	{
		return new Move(moves[row, column]);
	}

	private unsafe void Poll(CacheEntry entry)
	{
		NativeEvent* current;
		SlotIndex button;
		PageSlot slot;
		Move move;
		long count = 0;
		// Events are read 32 at a time until a read returns no data or an error. Each read's byte
		// count divided by the event size gives the number of events to process.
		NativeEvent* buffer = stackalloc NativeEvent[32];
		while ((count = (long)NativeFile.Read(entry.Handle, buffer, new UIntPtr((uint)(sizeof(NativeEvent) * 32)))) > 0)
		{
			entry.Capabilities.SetActive(true);
			entry.State.SetConnected(true);
			count /= sizeof(NativeEvent);
			for (int i = 0; i < count; ++i)
			{
				current = buffer + i;
				RecordType kind = (*current).GetKind();
				if (kind == RecordType.Key)
				{
					if (entry.Buttons.TryGetValue((ValueKey)(*current).Code, out button))
					{
						entry.State.SetButton(button, (*current).Value != 0);
					}
				}
				else if (kind == RecordType.Absolute && entry.Axes.TryGetValue((SlotKey)(*current).Code, out slot) && slot.Record.Maximum > slot.Record.Minimum)
				{
					// Codes 16 to 23 carry hats, two codes per hat: 16 and 17 belong to hat 0, and
					// 18 and 19 to hat 1.
					if ((*current).Code >= 16 && (*current).Code <= 23)
					{
						var hat = (SlotNumber)(0 + ((*current).Code - 16) / 2);
						move = entry.State.GetHat(hat);
						// The low bit of the slot code picks what changes. With 0, the value's
						// sign sets the row (negative up, zero centre, positive down) and the
						// current left or right column is kept. With 1, the sign sets the column
						// and the up or down row is kept. Example: value -1 on an even slot while
						// the hat points Right gives UpRight.
						switch ((int)slot.Code & 1)
						{
						case 0:
							move = GetMove((*current).Value.CompareTo(0) + 1, move.IsLeft() ? 0 : move.IsRight() ? 2 : 1);
							break;
						case 1:
							move = GetMove(move.IsUp() ? 0 : move.IsDown() ? 2 : 1, (*current).Value.CompareTo(0) + 1);
							break;
						}
						entry.State.SetHat(hat, move);
					}
					else
					{
						// Other axes are rescaled by Remap from the axis's reported minimum and
						// maximum to the short range. Axes whose maximum is not above their
						// minimum were skipped by the test above.
						entry.State.SetAxis(slot.Code, (short)MathUtil2.Remap((*current).Value, slot.Record.Minimum, slot.Record.Maximum, short.MinValue, short.MaxValue));
					}
				}
				// The packet number puts the seconds in the top byte, where only their low 8 bits
				// survive the shift, and the milliseconds scaled to 0–255 in the low bits.
				// Example: 259 s leaves 3 in the top byte, giving 0x03000000 before the
				// milliseconds are added.
				int seconds = (int)((long)(*current).Time.Seconds & 0xFFFFFFFFL);
				int milliseconds = (int)(*current).Time.Microseconds / 1000;
				int packet = ((seconds & 0xFFFFFF) << 24) | MathUtil2.Remap(milliseconds, 0, 1000, 0, 255);
				entry.State.SetPacketNumber(packet);
			}
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	private void Dispose(bool disposing)
	{
		if (!disposed)
		{
			watcher.Dispose();
			// The entries are copied to a list first because Release removes each one from the
			// table during the loop.
			foreach (var entry in new List<CacheEntry>(entries.GetAll()))
			{
				this.Release(entry);
			}
			disposed = true;
		}
	}

	~FileWatchCache()
	{
		this.Dispose(false);
	}

	ResultBuffer IEntryReader.ReadState(int index)
	{
		lock (syncRoot)
		{
			// A found slot is polled before its state is returned, so the state includes the
			// events queued up to this call; with no entry, the default state is returned.
			CacheEntry entry = entries.Get(index);
			if (entry != null)
			{
				this.Poll(entry);
				return entry.State;
			}
			return default(ResultBuffer);
		}
	}

	TimingInfo IEntryReader.GetTiming(int index)
	{
		CacheEntry entry = entries.Get(index);
		if (entry != null)
		{
			return entry.Capabilities;
		}
		return default(TimingInfo);
	}

	Guid IEntryReader.GetId(int index)
	{
		CacheEntry entry = entries.Get(index);
		if (entry != null)
		{
			return entry.Id;
		}
		return Guid.Empty;
	}
}
