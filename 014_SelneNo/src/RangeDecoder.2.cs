/// <summary>
/// Decodes one bit at a time from a byte range, using a 16-bit range register, a code register and
/// adaptive IntervalNode2 models. Initialize sets the input bounds and fills the code register.
/// DecodeSymbol subtracts the current node's Start from range, chooses a path by comparing the
/// upper code bits with Start, and may follow the node's Left or Right link. Renormalize then
/// doubles range and code until range is at least 32768, pulling in bytes through ByteIn whenever
/// bitCount reaches zero. A changed node is written back to models[modelIndex].
/// </summary>
internal sealed class RangeDecoder
	{
		/// <summary>
		/// Shared node table; ResetModels and SetModel copy entries from it into models.
		/// </summary>
		private static readonly IntervalNode2[] stateTable;
		
		private uint range;
		private uint inputPos;
		private uint code;
		private uint bitCount;
		private IntervalNode2 currentModel;
		private uint inputEnd;
		private byte[] input;
		private IntervalNode2[] models;
		private int modelIndex;

		public uint GetRange()
		{
			return this.range;
		}

		public void SetRange(uint a)
		{
			this.range = a;
		}

		public uint GetInputPos()
		{
			return this.inputPos;
		}

		public void SetInputPos(uint a)
		{
			this.inputPos = a;
		}

		public uint GetCode()
		{
			return this.code;
		}

		public void SetCode(uint a)
		{
			this.code = a;
		}

		public uint GetBitCount()
		{
			return this.bitCount;
		}

		public void SetBitCount(uint a)
		{
			this.bitCount = a;
		}

		public IntervalNode2[] GetModels()
		{
			return this.models;
		}

		public void SetModels(IntervalNode2[] a)
		{
			this.models = a;
		}

		public IntervalNode2 GetCurrentModel()
		{
			return this.currentModel;
		}

		public void SetCurrentModel(IntervalNode2 a)
		{
			this.currentModel = a;
		}

		public int GetModelIndex()
		{
			return this.modelIndex;
		}

		public void SetModelIndex(int a)
		{
			this.modelIndex = a;
		}

		public uint GetInputEnd()
		{
			return this.inputEnd;
		}

		public void SetInputEnd(uint a)
		{
			this.inputEnd = a;
		}

		public byte[] GetInput()
		{
			return this.input;
		}

		public void SetInput(byte[] a)
		{
			this.input = a;
		}

		/// <summary>
		/// Returns the decoded bit. If code's upper 16 bits are below Start, LpsExchange chooses
		/// the bit and renormalization follows. Otherwise Start is also taken from code, and the
		/// exchange runs only if range has fallen below 32768. Example: range 0xC000 and Start
		/// 0x1000 leave 0xB000, where bit 15 is set, so End is returned with no change to the
		/// model. Range 0x8000 would drop to 0x7000, so MpsExchange and Renormalize run.
		/// </summary>
		public int DecodeSymbol()
		{
			this.range -= this.currentModel.Start();

            int decodedByte;
            if (this.code >> 16 < this.currentModel.Start())
			{
				decodedByte = this.LpsExchange();
				this.Renormalize();
			}
			else
			{
				this.code -= this.currentModel.Start() << 16;
				if ((this.range & 32768U) == 0U)
				{
					decodedByte = this.MpsExchange();
					this.Renormalize();
				}
				else
				{
					decodedByte = (int)this.currentModel.End();
				}
			}
			return decodedByte;
		}

		/// <summary>
		/// Sets up decoding of c bytes from offset b in a. currentModel starts at models[0], so the
		/// models must be filled through ResetModels or SetModel first. With c=0 the code register
		/// starts at 0xFF0000; otherwise the first byte goes into bits 16 to 23. ByteIn then adds
		/// the next byte, code is shifted left by 7 and range starts at 32768. Returns true on
		/// every path.
		/// </summary>
		public bool Initialize(byte[] a, uint b, uint c)
		{
			this.currentModel = this.models[0];
			this.modelIndex = 0;
			this.SetInput(a);
			this.inputEnd = c + b;
			this.inputPos = b;
			if (c == 0u)
			{
				this.code = 16711680U;
			}
			else
			{
				this.code = (uint)this.GetInput()[(int)this.inputPos] << 16;
			}
			this.ByteIn();
			this.code <<= 7;
			// ByteIn set bitCount to 7 or 8, so it is now 0 or 1.
			this.bitCount -= 7U;
			this.range = 32768U;
			return true;
		}

		public void ResetModels()
		{
			IntervalNode2[] array = this.models;
			// Resets the first 19 slots to stateTable[0], so models must hold at least 19 entries.
			for (int i = 0; (long)i < 19L; i++)
			{
				array[i] = RangeDecoder.stateTable[0];
			}
		}

		/// <summary>
		/// Slot a gets stateTable entry b + 2c; for example b=5, c=1 selects entry 7.
		/// </summary>
		public void SetModel(uint a, uint b, int c)
		{
			this.models[(int)a] = RangeDecoder.stateTable[(int)b + (c << 1)];
		}

		private static void InitializeNode(ref IntervalNode2 a, uint b, uint c, IntervalNode2 g, IntervalNode2 l)
		{
			a.End(c);
			a.Start(b);
			a.Right(l);
			a.Left(g);
		}

		/// <summary>
		/// Adds the byte after inputPos to code and records in bitCount how many bits it gave. At
		/// the end of the input, or when a 0xFF byte is followed by a value above 143, it adds
		/// 0xFF00 without advancing and gives 8 bits. After a 0xFF followed by a smaller value it
		/// advances, adds that value shifted by 9 and gives 7 bits. Any other byte is added shifted
		/// by 8 and gives 8 bits.
		/// </summary>
		private void ByteIn()
		{
			if (this.inputPos != this.inputEnd)
			{
				uint num;
				if (this.inputPos + 1U != this.inputEnd)
				{
					num = (uint)this.GetInput()[(int)(this.inputPos + 1U)];
				}
				else
				{
					// With no byte after the last one, the next value is taken as 0xFF, so a final
					// 0xFF byte follows the end-of-input path above.
					num = byte.MaxValue;
				}
				if (this.GetInput()[(int)this.inputPos] == byte.MaxValue)
				{
					if (num > 143U)
					{
						this.code += 65280U;
						this.bitCount = 8U;
						return;
					}
					this.inputPos += 1U;
					this.code += num << 9;
					this.bitCount = 7U;
					return;
				}
				else
				{
					this.inputPos += 1U;
					this.code += num << 8;
					this.bitCount = 8U;
				}
			}
			else
			{
				this.code += 65280U;
				this.bitCount = 8U;
				return;
			}
		}

		private void ReplaceModel(IntervalNode2 a, IntervalNode2 b)
		{
			for (int i = 0; i < this.models.Length; i++)
			{
				if (this.models[i].Equals(a))
				{
					this.models[i] = b;
				}
			}
		}

		/// <summary>
		/// Called when code fell below Start, and sets range to Start in both branches. If the
		/// reduced range was smaller than Start, it returns End and follows Left. Otherwise it
		/// returns 1 - End and follows Right. The new node is stored in models[modelIndex] so the
		/// next decode on that slot uses it.
		/// </summary>
		private int LpsExchange()
		{
			int result;
			if (this.range < this.currentModel.Start())
			{
				this.range = this.currentModel.Start();
				result = (int)this.currentModel.End();
				this.currentModel = this.currentModel.Left();
				this.models[this.modelIndex] = this.currentModel;
				return result;
			}
			this.range = this.currentModel.Start();
			result = 1 - (int)this.currentModel.End();
			this.currentModel = this.currentModel.Right();
			this.models[this.modelIndex] = this.currentModel;
			return result;
		}

		/// <summary>
		/// Works like LpsExchange but leaves range unchanged: a range below Start gives 1 - End and
		/// the Right link, otherwise End and the Left link.
		/// </summary>
		private int MpsExchange()
		{
			int result;
			if (this.range < this.currentModel.Start())
			{
				result = 1 - (int)this.currentModel.End();
				this.currentModel = this.currentModel.Right();
				this.models[this.modelIndex] = this.currentModel;
			}
			else
			{
				result = (int)this.currentModel.End();
				this.currentModel = this.currentModel.Left();
				this.models[this.modelIndex] = this.currentModel;
			}
			return result;
		}

		/// <summary>
		/// Shifts range and code left one bit at a time, always at least once, until range reaches
		/// 32768. A byte is loaded whenever bitCount is 0. For example, range 0x2000 takes two
		/// shifts to reach 0x8000.
		/// </summary>
		private void Renormalize()
		{
			do
			{
				if (this.bitCount == 0U)
				{
					this.ByteIn();
				}
				this.range <<= 1;
				this.code <<= 1;
				this.bitCount -= 1U;
			}
			while (this.range < 32768U);
		}
}
