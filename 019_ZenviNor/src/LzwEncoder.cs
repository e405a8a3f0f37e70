/*
 * LZW-encodes bytes using a trie packed in one int array, where each code owns a row of stride
 * ints: entry 0 holds its code and entry b+1 the offset to the child row for byte b. Reset must
 * precede Encode, which carries the open prefix across calls.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.Compressors;

internal abstract class LzwEncoder : LzwCodeTable
{
		private int codeCount = -1;

		private int alphabetSize;

		private int stride;

		private int[] table;

		private int nextSlot;

		private bool started;

		private int currentIndex;

		private readonly IAdvancedBufferProcessor bufferProcessor;

		protected LzwEncoder(IAdvancedBufferProcessor A_0, int A_1, BitWriter3 A_2)
			: base(A_1, A_2)
		{

			if (A_0 == null)
			{
				throw new ArgumentNullException("advancedBufferProcessor");
			}
			bufferProcessor = A_0;
		}


		protected IAdvancedBufferProcessor GetBufferProcessor()
		{
			return this.bufferProcessor;
		}

		public void Reset()
		{
			// A minimum code size of 8 gives 9-bit codes, a 256-byte alphabet and 257-int rows.
			SetCodeSize(GetMinCodeSize() + 1);
			this.alphabetSize = 1 << GetMinCodeSize();
			this.stride = this.alphabetSize + 1;
			this.InitializeTable();
			UpdateCode();
			this.started = false;
		}

		public virtual void EmitPrefix(int value)
		{
			this.WriteCode(this.table[this.currentIndex]);
		}

		protected abstract void WriteCode(int A_0);

		public void Encode(byte[] A_0, int A_1)
		{
			if (A_0 == null)
			{
				throw new ArgumentNullException("data");
			}
			// codeCount stays -1 until InitializeTable runs, so Encode fails before Reset.
			if (this.codeCount == -1)
			{
				throw new LzwCompressorException("Compressor has not been initialized.");
			}
			if (A_1 <= 0)
			{
				return;
			}
			int i = 0;
			if (!this.started)
			{
				this.WriteCode(this.GetClearCode());
				// The first byte only opens a prefix, and nothing is emitted for it yet.
				this.currentIndex = A_0[0] * this.stride;
				i = 1;
				this.started = true;
			}
			while (i < A_1)
			{
				int num = A_0[i];
				int num2 = this.currentIndex + num + 1;
				int num3 = this.table[num2];
				// A zero entry means no code exists yet for the prefix plus this byte.
				if (num3 != 0)
				{
					this.currentIndex = num2 + num3;
				}
				else
				{
					// The stored offset leads from this entry to the new row at nextSlot.
					int num4 = this.nextSlot - num2;
					this.table[num2] = num4;
					this.table[this.nextSlot] = this.GetFirstFreeCode() + this.codeCount++;
					this.nextSlot = (this.alphabetSize + this.codeCount) * this.stride;
					this.WriteCode(this.table[this.currentIndex]);
					if (this.codeCount > this.GetCode())
					{
						this.GrowCodeSize();
					}
					// At 12 bits with every code used, a clear code restarts the dictionary.
					if (this.GetCodeSize() == 12 && this.codeCount == this.GetCode())
					{
						this.WriteCode(this.GetClearCode());
						this.ResetWithLargerCodeSize();
						this.InitializeTable();
					}
					// The unmatched byte begins the next prefix.
					this.currentIndex = num * this.stride;
				}
				i++;
			}
		}

		private void InitializeTable()
		{
			if (this.table == null)
			{
				this.table = new int[0xfff * this.stride];
			}
			else
			{
				Array.Clear(this.table, 0, this.table.Length);
			}
			for (int i = 0; i < this.alphabetSize; i++)
			{
				this.table[this.stride * i] = i;
			}
			this.codeCount = 0;
			this.nextSlot = this.alphabetSize * this.stride;
		}
	}
