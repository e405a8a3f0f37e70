/*
 * Reads JPEG bytes from a shared StreamContainer through a MemoryStream window of at most 4096
 * bytes. basePosition is the container offset of the window's first byte, so GetPosition adds the
 * window's position to it. FillBuffer advances basePosition by the old window length and reloads
 * under the container's SyncRoot, because the container's position is shared. ReadMarker scans for
 * 0xFF prefixes and first returns any marker stored with SetPendingMarker.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg.Constants;

internal class JpegStreamReader : ISyncObject
    {
        private const JpegMarkers AnyMarker = (JpegMarkers) 0xFF;

        public readonly StreamContainer Container;
		private int basePosition;
		private int pendingMarker;
		protected readonly MemoryStream ReadBuffer = new MemoryStream(4096);

        private readonly JpegMarkers[] markers = (JpegMarkers[]) Enum.GetValues(typeof (JpegMarkers));
		private readonly byte[] markerBytes = new byte[2];

		public JpegStreamReader(StreamContainer container)
		{
			Container = container;
			basePosition = (int) container.Position;
		}

		public object SyncRoot
		{
			get
			{
				return Container.SyncRoot;
			}
		}

		public int GetPosition()
		{
			return (int) (basePosition + ReadBuffer.Position);
		}

		/// <summary>
		/// Empties the window and moves it to position. FillBuffer then adds a length of 0, so the
		/// next load starts exactly at position.
		/// </summary>
		public void ResetBuffer(int position)
		{
			basePosition = position;
			ReadBuffer.SetLength(0L);
		}

		public int GetPendingMarker()
		{
			return pendingMarker;
		}

		public void SetPendingMarker(int marker)
		{
			pendingMarker = marker;
		}

		public static bool IsRestartMarker(int marker)
		{
			// 208 to 215 are the eight restart marker codes, 0xD0 to 0xD7.
			return marker >= 208 && marker <= 215;
		}

		public void SkipSegment()
		{
			TrySkipSegment(AnyMarker);
		}

		public bool TrySkipSegment(JpegMarkers marker)
		{
			// Start, end and restart markers have no length field after them, so nothing is
			// skipped.
			if (marker == JpegMarkers.Soi || marker == JpegMarkers.NotAMarker || marker == JpegMarkers.Eoi || IsRestartMarker((byte) marker))
			{
				return false;
			}
			int length;
			if (TryReadMarkerWord(out length))
			{
				// The big-endian length includes its own two bytes, so a length of 16 skips 14
				// more.
				SkipBytes(length - 2);
				return true;
			}
			return false;
		}

		public void SkipBytes(int count)
		{
			if (count < 0)
			{
				throw new ArgumentException(count.ToString(), StringTable.GetString(1522708710));
			}
			// Skips inside the window first. If the window runs out, it is moved past the rest;
			// for example, count 100 with 30 bytes buffered resets the window 70 bytes after the
			// window's end.
			long remaining = ReadBuffer.Length - ReadBuffer.Position;
			long skipped = Math.Min((long) count, remaining);
			ReadBuffer.Position += skipped;
			if (skipped < count)
			{
				ResetBuffer(GetPosition() + (int) (count - skipped));
			}
		}

		public bool HasMoreData()
		{
			if (!(ReadBuffer.Length - ReadBuffer.Position > 0L))
			{
				return FillBuffer();
			}
			return true;
		}

		protected virtual bool FillBuffer()
		{
			StreamContainer container = Container;
			MemoryStream buffer = ReadBuffer;
			lock (container.SyncRoot)
			{
				basePosition += (int) buffer.Length;
				// Setting the length first gives the underlying array room for a full 4096-byte
				// read through GetBuffer.
				buffer.SetLength(4096L);
				container.Position = basePosition;
				int read = container.Read(buffer.GetBuffer(), 0, 4096);
				// The length is cut to the number of bytes actually read, so a 0-byte read leaves
				// the window empty and the method reports false.
				buffer.SetLength((long) read);
				buffer.Position = 0L;
			}
			return buffer.Length != 0L;
		}

		public bool TryReadMarkerWord(out int value)
		{
			if (ReadBytes(markerBytes, 0, 2) != 2)
			{
				value = -1;
				return false;
			}
			value = (markerBytes[0] << 8) | markerBytes[1];
			return true;
		}

		public bool TryReadMarkerByte(out int value)
		{
			if (ReadBytes(markerBytes, 0, 1) != 1)
			{
				value = -1;
				return false;
			}
			value = markerBytes[0];
			return true;
		}

		public int ReadBytes(byte[] buffer, int offset, int count)
		{
			int remaining = count;
			while (remaining > 0)
			{
				// A 0-byte read from the window triggers a refill. The loop stops when no data
				// arrives, and the return value is the number of bytes actually copied.
				int read = ReadBuffer.Read(buffer, offset, remaining);
				if (read == 0 && !FillBuffer())
				{
					break;
				}
				offset += read;
				remaining -= read;
			}
			return count - remaining;
		}

		public JpegMarkers ReadMarker(bool skipStuffedBytes)
		{
			// A pending marker is returned once and then cleared; 0 means there is none.
			if (GetPendingMarker() != 0)
			{
				byte result = (byte) GetPendingMarker();
				SetPendingMarker(0);
				return (JpegMarkers) result;
			}
			int value;
			while (true)
			{
				if (!TryReadMarkerByte(out value))
				{
					return JpegMarkers.Eoi;
				}
				// Bytes before a 0xFF are skipped, and repeated 0xFF fill bytes are consumed until
				// a code byte appears.
				if (value != 255)
				{
					continue;
				}
				while (value == 255)
				{
					if (!TryReadMarkerByte(out value))
					{
						return JpegMarkers.Eoi;
					}
				}
				// With skipStuffedBytes, 0xFF followed by 0x00 is a stuffed data byte and scanning
				// continues. Running out of data anywhere yields Eoi.
				if (!skipStuffedBytes || value != 0)
				{
					break;
				}
			}
			return (JpegMarkers) (byte) value;
		}

		public void Reset()
		{
			ResetBuffer(0);
		}
	}
