/*
 * Fans one write sequence out to per-revision IByteBuffer streams taken from an IChunkStore body.
 * Writes first collect in the pending StreamBuffer. Rewind marks the writer initialized and,
 * unless Detach was called, applies pending.dkpv to every stream and drops pending, after which
 * Write goes to each stream directly. The store options choose the revisions: a ceyx() of 0 or 1
 * means revisions 1 and 2, and anything else means the single revision from ceyy(). Duplicate and
 * ReadChunk work on clones that have pending applied.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CompositeStreamWriter : IBufferedStream, IByteBuffer {

		private readonly IChunkStore store;

		private StreamBuffer pending;

		/// <summary>
		/// Keyed by revision; EnsureStream adds an entry at most once per key.
		/// </summary>
		private IDictionary<int, IByteBuffer> streams;

		/// <summary>
		/// Set by Detach to keep pending from being flushed into the streams; Seek clears it.
		/// </summary>
		private bool detached;

		private bool initialized;

		internal CompositeStreamWriter(IChunkStore store)
		{
			this.store = store;
			pending = new StreamBuffer();
			streams = new Dictionary<int, IByteBuffer>();
			detached = false;
			initialized = false;
		}

		/// <summary>
		/// Only valid while pending still exists, that is, before a flush or Seek.
		/// </summary>
		public void Attach(Stream stream)
		{
			if (pending == null)
			{
				throw new InvalidOperationException(StringTable.cgza(1246219312));
			}
			pending.dkpv(stream);
		}

		public void Detach()
		{
			if (initialized)
			{
				throw new InvalidOperationException(StringTable.cgza(1246219300));
			}
			detached = true;
		}

		public void Compact()
		{
			KeyMaterial3 options = store.GetOptions();
			int num = options.ceyx();
			if (num == 0 || num == 1)
			{
				EnsureStream(1);
				EnsureStream(2);
			}
			else
			{
				EnsureStream(options.ceyy());
			}
		}

		public void Reserve(int revision)
		{
			if (initialized)
			{
				throw new InvalidOperationException(StringTable.cgza(1246217210));
			}
			EnsureStream(revision);
		}

		public void Rewind()
		{
			if (initialized)
			{
				throw new InvalidOperationException(StringTable.cgza(1246217173));
			}
			initialized = true;
			FlushBufferToStreams();
		}

		public void Seek()
		{
			KeyMaterial3 options = store.GetOptions();
			IDictionary<int, IByteBuffer> dictionary = new Dictionary<int, IByteBuffer>();
			int num = options.ceyx();
			if (num == 0 || num == 1)
			{
				AddClone(dictionary, 1);
				AddClone(dictionary, 2);
			}
			else
			{
				AddClone(dictionary, options.ceyy());
			}
			// Every clone already has pending applied, so the buffer is dropped and later writes
			// go straight to the clones.
			pending = null;
			streams = dictionary;
			detached = false;
			initialized = true;
		}

		public IByteBuffer Duplicate()
		{
			FlushBufferToStreams();
			IByteBuffer result;
			KeyMaterial3 options = store.GetOptions();
			int num = options.ceyx();
			if (num == 0 || num == 1)
			{
				result = new CompositeStream(store, CloneStream(1), CloneStream(2));
			}
			else
			{
				result = CloneStream(options.ceyy());
			}
			if (pending != null)
			{
				pending.dkpv(result);
			}
			return result;
		}

		public byte[] ReadChunk(int revision)
		{
			// An unknown revision throws. A known one is cloned, and pending is applied to the
			// clone before Read.
			if (!streams.TryGetValue(revision, out var value))
			{
				throw new InvalidOperationException(StringTable.cgza(1246217144) + revision + StringTable.cgza(1246217125));
			}
			FlushBufferToStreams();
			value = value.Clone();
			if (pending != null)
			{
				pending.dkpv(value);
			}
			return value.Read();
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			if (pending != null)
			{
				pending.Write(buffer, offset, count);
				return;
			}
			foreach (IByteBuffer value in streams.Values)
			{
				value.Write(buffer, offset, count);
			}
		}

		public byte[] Read()
		{
			throw new InvalidOperationException(StringTable.cgza(1246217089));
		}

		public IByteBuffer Clone()
		{
			throw new InvalidOperationException(StringTable.cgza(1246217042));
		}

		public void Flush()
		{
			if (pending != null)
			{
				pending.SetLength(0L);
				return;
			}
			foreach (IByteBuffer value in streams.Values)
			{
				value.Flush();
			}
		}

		private void FlushBufferToStreams()
		{
			// Flushing needs Rewind or Seek to have run, no Detach, and at most four streams.
			// Otherwise pending is kept and later writes still land in it.
			if (!detached && initialized && pending != null && streams.Count <= 4)
			{
				foreach (IByteBuffer value in streams.Values)
				{
					pending.dkpv(value);
				}
				pending = null;
			}
		}

		private void EnsureStream(int revision)
		{
			if (!streams.ContainsKey(revision))
			{
				IByteBuffer stream = store.GetBody().accg(revision);
				streams[revision] = stream;
			}
		}

		private IByteBuffer CloneStream(int revision)
		{
			return streams[revision].Clone();
		}

		private void AddClone(IDictionary<int, IByteBuffer> target, int revision)
		{
			IByteBuffer stream = CloneStream(revision);
			if (pending != null)
			{
				pending.dkpv(stream);
			}
			target[revision] = stream;
		}
	}
