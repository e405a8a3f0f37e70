/// <summary>
/// Groups a three-byte header, single-byte fields lc, lp, pb and state, and several byte arrays
/// into one mutable object. Each field has a plain getter and setter, and the class only stores the
/// values. The constructor fixes the array sizes: header 3, lenProbs 4, repLenProbs 3, matchProbs
/// 16, and posSlotProbs as a jagged 4 by 16 by 3 by 11 array. alignProbs is not allocated and stays
/// null until SetAlignProbs is called.
/// </summary>
internal sealed class LzmaState
	{
		private byte[] headerBytes;
		private byte lc;
		private byte lp;
		private byte pb;
		private byte state;
		private byte[] lenProbs;
		private byte[] repLenProbs;
		private byte[][][][] posSlotProbs;
		private byte[][] alignProbs;
		private byte[] matchProbs;

		/// <summary>
		/// posSlotProbs is built level by level because each inner array of a jagged array has to
		/// be created separately; 4·16·3·11 gives 2112 bytes in all.
		/// </summary>
		public LzmaState()
		{
			this.SetHeaderBytes(new byte[3]);
			this.SetLenProbs(new byte[4]);
			this.SetRepLenProbs(new byte[3]);
			this.SetPosSlotProbs(new byte[4][][][]);
			for (int i = 0; i < 4; i++)
			{
				byte[][][] slots = new byte[16][][];
				for (int j = 0; j < 16; j++)
				{
					slots[j] = new byte[3][];
					for (int k = 0; k < 3; k++)
					{
						slots[j][k] = new byte[11];
					}
				}
				this.GetPosSlotProbs()[i] = slots;
			}
			this.SetMatchProbs(new byte[16]);
		}

		public byte[] GetHeaderBytes()
		{
			return this.headerBytes;
		}

		public void SetHeaderBytes(byte[] a)
		{
			this.headerBytes = a;
		}

		public byte GetLc()
		{
			return this.lc;
		}

		public void SetLc(byte a)
		{
			this.lc = a;
		}

		public byte GetLp()
		{
			return this.lp;
		}

		public void SetLp(byte a)
		{
			this.lp = a;
		}

		public byte GetPb()
		{
			return this.pb;
		}

		public void SetPb(byte a)
		{
			this.pb = a;
		}

		public byte GetState()
		{
			return this.state;
		}

		public void SetState(byte a)
		{
			this.state = a;
		}

		public byte[] GetLenProbs()
		{
			return this.lenProbs;
		}

		public void SetLenProbs(byte[] a)
		{
			this.lenProbs = a;
		}

		public byte[] GetRepLenProbs()
		{
			return this.repLenProbs;
		}

		public void SetRepLenProbs(byte[] a)
		{
			this.repLenProbs = a;
		}

		public byte[][][][] GetPosSlotProbs()
		{
			return this.posSlotProbs;
		}

		public void SetPosSlotProbs(byte[][][][] a)
		{
			this.posSlotProbs = a;
		}

		public byte[][] GetAlignProbs()
		{
			return this.alignProbs;
		}

		public void SetAlignProbs(byte[][] a)
		{
			this.alignProbs = a;
		}

		public byte[] GetMatchProbs()
		{
			return this.matchProbs;
		}

		public void SetMatchProbs(byte[] a)
		{
			this.matchProbs = a;
		}
	}
