/*
 * Wraps a stream so that it works in one direction and cannot seek. In read mode, bytes from the
 * inner stream go through transform.d; in write mode, bytes go through transform.v and are written
 * to the inner stream. Length, Position and Seek all throw.
 */
using System;
using System.IO;

internal sealed class TransformStream2 : Stream
	{
		private VUx transform;

		private Stream inner;

		private PUb mode;

		public TransformStream2(Stream inner, VUx transform, PUb mode)
		{
			this.transform = transform;
			this.inner = inner;
			this.mode = mode;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			bool flag = this.mode == PUb.Write;
			if (flag)
			{
				throw new NotSupportedException();
			}
			// transform.d is given the count actually read, and only that many result bytes are
			// copied back. Its result must be at least that long.
			byte[] array = new byte[count];
			int num = this.inner.Read(array, 0, count);
			byte[] array2 = this.transform.d(array, num);
			for (int i = 0; i < num; i++)
			{
				buffer[offset + i] = array2[i];
			}
			// Returns the inner count, so 0 still means end of stream.
			return num;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			bool flag = this.mode == PUb.Read;
			if (flag)
			{
				throw new NotSupportedException();
			}
			// A zero-length write skips both the transform and the inner write.
			bool flag2 = count == 0;
			if (!flag2)
			{
				// A nonzero offset copies the segment so the transform sees data from index 0.
				// With offset 0 the caller's buffer is passed whole, so the transform must use
				// only the first count bytes.
				bool flag3 = offset != 0;
				byte[] array;
				if (flag3)
				{
					array = new byte[count];
					for (int i = 0; i < count; i++)
					{
						array[i] = buffer[offset + i];
					}
				}
				else
				{
					array = buffer;
				}
				byte[] array2 = this.transform.v(array, count);
				// The transformed length may differ from count, and all of it is written.
				this.inner.Write(array2, 0, array2.Length);
			}
		}

		public override bool CanRead
		{
			get
			{
				return this.mode == PUb.Read;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return false;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return this.mode == PUb.Write;
			}
		}

		/// <summary>
		/// Does nothing; the inner stream is not flushed here.
		/// </summary>
		public override void Flush()
		{
		}

		public override long Length
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public override long Position
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}
	}
