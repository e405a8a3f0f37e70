/// <summary>
/// Binary arithmetic coder with adaptive probability states that writes coded bytes into a buffer
/// the caller supplies. A fixed table of 94 linked states pairs a probability estimate with a
/// symbol value, and each context slot points at its current state. Each decision shrinks an
/// interval register and may raise a code register; renormalization doubles both and moves a byte
/// into the buffer each time the bit counter runs out, adding a carry into the previous byte and
/// following a 255 byte with a 7-bit one. The context array must be assigned before it is reset,
/// and StartDecoding binds the buffer and resets the registers before coding.
/// </summary>
internal sealed class QmArithmeticCoder
{
	/// <summary>
	/// Bits above the output window are a carry into the byte last written (see ByteOut).
	/// </summary>
	private uint codeRegister;
	/// <summary>
	/// Interval width, brought back to 32768 or more by Renormalize after each decision that
	/// changes state.
	/// </summary>
	private uint intervalRegister;
	/// <summary>
	/// Shifts left before the next byte is moved out: 8 normally, 7 after a 255 byte.
	/// </summary>
	private int bitCounter;
	/// <summary>
	/// Index outputPosition holds the byte last written, which a carry may still increment.
	/// </summary>
	private byte[] outputBuffer;
	private int outputPosition;
	private byte[] inputData;
	/// <summary>
	/// The current state of each context; a coded decision stores its new state into the slot it is
	/// given.
	/// </summary>
	private TreeNode[] contextStates;
	private TreeNode[] stateTable;
	private TreeNode currentState;
	
	public QmArithmeticCoder()
		:
		base()
	{
		InitializeStateTable();
	}
	
	public TreeNode[] GetContextStates()
	{
		return this.contextStates;
	}
	
	public void SetContextStates(TreeNode[] value)
	{
		this.contextStates = value;
	}
	
	private TreeNode[] GetStateTable()
	{
		return this.stateTable;
	}
	
	private void SetStateTable(TreeNode[] value)
	{
		this.stateTable = value;
	}
	
	private TreeNode GetCurrentState()
	{
		return this.currentState;
	}
	
	private void SetCurrentState(TreeNode value)
	{
		this.currentState = value;
	}
	
	public void InitializeStateTable()
	{
		// Entries come in pairs with the same estimate, even indices having symbol value 0 and odd
		// ones 1, so SetContextState can pick a state as Sym + 2x.
		SetStateTable(new TreeNode[94]);
		GetStateTable()[0] = new TreeNode(22017u, 0);
		GetStateTable()[1] = new TreeNode(22017u, 1);
		GetStateTable()[2] = new TreeNode(13313u, 0);
		GetStateTable()[3] = new TreeNode(13313u, 1);
		GetStateTable()[4] = new TreeNode(6145u, 0);
		GetStateTable()[5] = new TreeNode(6145u, 1);
		GetStateTable()[6] = new TreeNode(2753u, 0);
		GetStateTable()[7] = new TreeNode(2753u, 1);
		GetStateTable()[8] = new TreeNode(1313u, 0);
		GetStateTable()[9] = new TreeNode(1313u, 1);
		GetStateTable()[10] = new TreeNode(545u, 0);
		GetStateTable()[11] = new TreeNode(545u, 1);
		GetStateTable()[12] = new TreeNode(22017u, 0);
		GetStateTable()[13] = new TreeNode(22017u, 1);
		GetStateTable()[14] = new TreeNode(21505u, 0);
		GetStateTable()[15] = new TreeNode(21505u, 1);
		GetStateTable()[16] = new TreeNode(18433u, 0);
		GetStateTable()[17] = new TreeNode(18433u, 1);
		GetStateTable()[18] = new TreeNode(14337u, 0);
		GetStateTable()[19] = new TreeNode(14337u, 1);
		GetStateTable()[20] = new TreeNode(12289u, 0);
		GetStateTable()[21] = new TreeNode(12289u, 1);
		GetStateTable()[22] = new TreeNode(9217u, 0);
		GetStateTable()[23] = new TreeNode(9217u, 1);
		GetStateTable()[24] = new TreeNode(7169u, 0);
		GetStateTable()[25] = new TreeNode(7169u, 1);
		GetStateTable()[26] = new TreeNode(5633u, 0);
		GetStateTable()[27] = new TreeNode(5633u, 1);
		GetStateTable()[28] = new TreeNode(22017u, 0);
		GetStateTable()[29] = new TreeNode(22017u, 1);
		GetStateTable()[30] = new TreeNode(21505u, 0);
		GetStateTable()[31] = new TreeNode(21505u, 1);
		GetStateTable()[32] = new TreeNode(20737u, 0);
		GetStateTable()[33] = new TreeNode(20737u, 1);
		GetStateTable()[34] = new TreeNode(18433u, 0);
		GetStateTable()[35] = new TreeNode(18433u, 1);
		GetStateTable()[36] = new TreeNode(14337u, 0);
		GetStateTable()[37] = new TreeNode(14337u, 1);
		GetStateTable()[38] = new TreeNode(13313u, 0);
		GetStateTable()[39] = new TreeNode(13313u, 1);
		GetStateTable()[40] = new TreeNode(12289u, 0);
		GetStateTable()[41] = new TreeNode(12289u, 1);
		GetStateTable()[42] = new TreeNode(10241u, 0);
		GetStateTable()[43] = new TreeNode(10241u, 1);
		GetStateTable()[44] = new TreeNode(9217u, 0);
		GetStateTable()[45] = new TreeNode(9217u, 1);
		GetStateTable()[46] = new TreeNode(8705u, 0);
		GetStateTable()[47] = new TreeNode(8705u, 1);
		GetStateTable()[48] = new TreeNode(7169u, 0);
		GetStateTable()[49] = new TreeNode(7169u, 1);
		GetStateTable()[50] = new TreeNode(6145u, 0);
		GetStateTable()[51] = new TreeNode(6145u, 1);
		GetStateTable()[52] = new TreeNode(5633u, 0);
		GetStateTable()[53] = new TreeNode(5633u, 1);
		GetStateTable()[54] = new TreeNode(5121u, 0);
		GetStateTable()[55] = new TreeNode(5121u, 1);
		GetStateTable()[56] = new TreeNode(4609u, 0);
		GetStateTable()[57] = new TreeNode(4609u, 1);
		GetStateTable()[58] = new TreeNode(4353u, 0);
		GetStateTable()[59] = new TreeNode(4353u, 1);
		GetStateTable()[60] = new TreeNode(2753u, 0);
		GetStateTable()[61] = new TreeNode(2753u, 1);
		GetStateTable()[62] = new TreeNode(2497u, 0);
		GetStateTable()[63] = new TreeNode(2497u, 1);
		GetStateTable()[64] = new TreeNode(2209u, 0);
		GetStateTable()[65] = new TreeNode(2209u, 1);
		GetStateTable()[66] = new TreeNode(1313u, 0);
		GetStateTable()[67] = new TreeNode(1313u, 1);
		GetStateTable()[68] = new TreeNode(1089u, 0);
		GetStateTable()[69] = new TreeNode(1089u, 1);
		GetStateTable()[70] = new TreeNode(673u, 0);
		GetStateTable()[71] = new TreeNode(673u, 1);
		GetStateTable()[72] = new TreeNode(545u, 0);
		GetStateTable()[73] = new TreeNode(545u, 1);
		GetStateTable()[74] = new TreeNode(321u, 0);
		GetStateTable()[75] = new TreeNode(321u, 1);
		GetStateTable()[76] = new TreeNode(273u, 0);
		GetStateTable()[77] = new TreeNode(273u, 1);
		GetStateTable()[78] = new TreeNode(133u, 0);
		GetStateTable()[79] = new TreeNode(133u, 1);
		GetStateTable()[80] = new TreeNode(73u, 0);
		GetStateTable()[81] = new TreeNode(73u, 1);
		GetStateTable()[82] = new TreeNode(37u, 0);
		GetStateTable()[83] = new TreeNode(37u, 1);
		GetStateTable()[84] = new TreeNode(21u, 0);
		GetStateTable()[85] = new TreeNode(21u, 1);
		GetStateTable()[86] = new TreeNode(9u, 0);
		GetStateTable()[87] = new TreeNode(9u, 1);
		GetStateTable()[88] = new TreeNode(5u, 0);
		GetStateTable()[89] = new TreeNode(5u, 1);
		GetStateTable()[90] = new TreeNode(1u, 0);
		GetStateTable()[91] = new TreeNode(1u, 1);
		GetStateTable()[92] = new TreeNode(22017u, 0);
		GetStateTable()[93] = new TreeNode(22017u, 1);
		// Left links are followed after a decision that matches the state's symbol, right links
		// after a mismatch. A mismatch in state 0 or 1 moves to the partner with the other symbol
		// value (0 to 3, 1 to 2).
		LinkStates(0, 2, 3);
		LinkStates(1, 3, 2);
		LinkStates(2, 4, 12);
		LinkStates(3, 5, 13);
		LinkStates(4, 6, 18);
		LinkStates(5, 7, 19);
		LinkStates(6, 8, 24);
		LinkStates(7, 9, 25);
		LinkStates(8, 10, 58);
		LinkStates(9, 11, 59);
		LinkStates(10, 76, 66);
		LinkStates(11, 77, 67);
		LinkStates(12, 14, 13);
		LinkStates(13, 15, 12);
		LinkStates(14, 16, 28);
		LinkStates(15, 17, 29);
		LinkStates(16, 18, 28);
		LinkStates(17, 19, 29);
		LinkStates(18, 20, 28);
		LinkStates(19, 21, 29);
		LinkStates(20, 22, 34);
		LinkStates(21, 23, 35);
		LinkStates(22, 24, 36);
		LinkStates(23, 25, 37);
		LinkStates(24, 26, 40);
		LinkStates(25, 27, 41);
		LinkStates(26, 58, 42);
		LinkStates(27, 59, 43);
		LinkStates(28, 30, 29);
		LinkStates(29, 31, 28);
		LinkStates(30, 32, 28);
		LinkStates(31, 33, 29);
		LinkStates(32, 34, 30);
		LinkStates(33, 35, 31);
		LinkStates(34, 36, 32);
		LinkStates(35, 37, 33);
		LinkStates(36, 38, 34);
		LinkStates(37, 39, 35);
		LinkStates(38, 40, 36);
		LinkStates(39, 41, 37);
		LinkStates(40, 42, 38);
		LinkStates(41, 43, 39);
		LinkStates(42, 44, 38);
		LinkStates(43, 45, 39);
		LinkStates(44, 46, 40);
		LinkStates(45, 47, 41);
		LinkStates(46, 48, 42);
		LinkStates(47, 49, 43);
		LinkStates(48, 50, 44);
		LinkStates(49, 51, 45);
		LinkStates(50, 52, 46);
		LinkStates(51, 53, 47);
		LinkStates(52, 54, 48);
		LinkStates(53, 55, 49);
		LinkStates(54, 56, 50);
		LinkStates(55, 57, 51);
		LinkStates(56, 58, 52);
		LinkStates(57, 59, 53);
		LinkStates(58, 60, 54);
		LinkStates(59, 61, 55);
		LinkStates(60, 62, 56);
		LinkStates(61, 63, 57);
		LinkStates(62, 64, 58);
		LinkStates(63, 65, 59);
		LinkStates(64, 66, 60);
		LinkStates(65, 67, 61);
		LinkStates(66, 68, 62);
		LinkStates(67, 69, 63);
		LinkStates(68, 70, 64);
		LinkStates(69, 71, 65);
		LinkStates(70, 72, 66);
		LinkStates(71, 73, 67);
		LinkStates(72, 74, 68);
		LinkStates(73, 75, 69);
		LinkStates(74, 76, 70);
		LinkStates(75, 77, 71);
		LinkStates(76, 78, 72);
		LinkStates(77, 79, 73);
		LinkStates(78, 80, 74);
		LinkStates(79, 81, 75);
		LinkStates(80, 82, 76);
		LinkStates(81, 83, 77);
		LinkStates(82, 84, 78);
		LinkStates(83, 85, 79);
		LinkStates(84, 86, 80);
		LinkStates(85, 87, 81);
		LinkStates(86, 88, 82);
		LinkStates(87, 89, 83);
		LinkStates(88, 90, 84);
		LinkStates(89, 91, 85);
		// States 90 and 91 stay put after a match, and 92 and 93 link to themselves both ways, so
		// a context seeded with 92 never changes state.
		LinkStates(90, 90, 86);
		LinkStates(91, 91, 87);
		LinkStates(92, 92, 92);
		LinkStates(93, 93, 93);
	}
	
	public void ResetContextStates()
	{
		// Resets slots 0 to 18, 19 in all, so the assigned array needs at least that many entries.
		int index = 0;
		int count = 18;
		for (index = 0; index <= count; index++)
		{
			this.GetContextStates()[index] = this.GetStateTable()[0];
		}
	}
	
	public void SetContextState(int PERM, int Sym, int x)
	{
		// The state index is Sym + 2 * x; e.g. Sym 0 and x 4 give state 8.
		this.GetContextStates()[PERM] = this.GetStateTable()[Sym + (x << 1)];
	}
	
	public void StartDecoding(byte[] data)
	{
		// data becomes the buffer that ByteOut writes into; data[0] counts as the byte before the
		// first output byte, which is produced after 12 shifts, or after 13 if data[0] is 255.
		SelectContext(0);
		this.intervalRegister = 32768u;
		this.codeRegister = 0u;
		this.outputBuffer = data;
		this.outputPosition = 0;
		this.bitCounter = 12;
		if (this.outputBuffer[this.outputPosition] == 255)
		{
			this.bitCounter = 13;
		}
		this.inputData = data;
	}
	
	public void SelectContext(int index)
	{
		SetCurrentState(this.GetContextStates()[index]);
	}
	
	public void ShiftInBit(uint bit)
	{
		// Packs bits into the code register, most significant first, and stores each finished byte
		// at the next position; a 255 byte leaves room for only 7 bits in the one after it.
		this.bitCounter--;
		this.codeRegister += bit << this.bitCounter;
		if (this.bitCounter == 0)
		{
			this.outputPosition++;
			byte b = (byte)this.codeRegister;
			this.outputBuffer[this.outputPosition] = b;
			this.bitCounter = 8;
			if (b == 255)
			{
				this.bitCounter = 7;
			}
			this.codeRegister = 0u;
		}
	}
	
	public void CodeDecision(int bit, int coarsemode)
	{
		// A bit equal to the state's symbol value takes the matching branch and any other value
		// takes the mismatch branch.
		if (unchecked((long)this.GetCurrentState().GetWeight()) == bit)
		{
			CodeMoreProbableSymbol(coarsemode);
		}
		else
		{
			CodeLessProbableSymbol(coarsemode);
		}
	}
	
	public void CodeTerminator()
	{
		// Codes the bits 1, 0, 1, 0 (i % 2 for i = 1 to 4) in context 18; once
		// InitializeDefaultContexts has seeded it, that context stays on a self-linked state.
		SelectContext(18);
		int count = 4;
		for (int i = 1; i <= count; i++)
		{
			CodeDecision(i % 2, 18);
		}
	}
	
	public void FlushEncoder()
	{
		// Settles the final code value, then shifts out two last bytes; the position moves past
		// the last byte only when that byte is not 255.
		AlignCodeRegister();
		this.codeRegister <<= this.bitCounter;
		ByteOut();
		this.codeRegister <<= this.bitCounter;
		ByteOut();
		if (this.outputBuffer[this.outputPosition] != 255)
		{
			this.outputPosition++;
		}
	}
	
	/// <summary>
	/// Clears the code register and waits for 8 bits before the next byte; the interval and the
	/// position are kept.
	/// </summary>
	public void ResetEncoder()
	{
		this.codeRegister = 0u;
		this.bitCounter = 8;
	}
	
	/// <summary>
	/// Resets like StartDecoding but steps the position back one byte, so the next byte lands where
	/// the position stood before the call.
	/// </summary>
	public void RewindOutput()
	{
		SelectContext(0);
		this.intervalRegister = 32768u;
		this.codeRegister = 0u;
		this.bitCounter = 12;
		this.outputPosition--;
		if (this.outputBuffer[this.outputPosition] == 255)
		{
			this.bitCounter = 13;
		}
	}
	
	public static uint GetBytesWritten(QmArithmeticCoder coder)
	{
		// Counts the bytes after buffer[0] up to but not including the current position; bytes at
		// indices 1 to 5 followed by an advance to 6 give 5.
		return (uint)(unchecked((long)coder.outputPosition) - 1L);
	}
	
	public void InitializeDefaultContexts()
	{
		ResetContextStates();
		// Context 18 gets state 92 (0 + 2 * 46), context 17 gets state 6 and context 0 gets state
		// 8; every other slot starts at state 0.
		SetContextState(18, 0, 46);
		SetContextState(17, 0, 3);
		SetContextState(0, 0, 4);
	}
	
	public void FlushRemainingBits()
	{
		// Moves out whole bytes until the 12 minus bitCounter bits pending at entry are written,
		// then one more byte unless the last one is 255.
		int remaining = 11 - this.bitCounter + 1;
		while (remaining > 0)
		{
			this.codeRegister <<= this.bitCounter;
			this.bitCounter = 0;
			ByteOut();
			remaining -= this.bitCounter;
		}
		if (this.outputBuffer[this.outputPosition] != 255)
		{
			ByteOut();
		}
	}
	
	/// <summary>
	/// The low 16 bits are set to ones; if that reaches the old code plus the interval, 32768 is
	/// taken off to stay below that bound.
	/// </summary>
	private void AlignCodeRegister()
	{
		uint upper = this.codeRegister + this.intervalRegister;
		this.codeRegister |= 65535u;
		if (this.codeRegister >= upper)
		{
			this.codeRegister -= 32768u;
		}
	}
	
	private void LinkStates(int entry, int index1, int index2)
	{
		this.GetStateTable()[entry].SetLeft(this.GetStateTable()[index1]);
		this.GetStateTable()[entry].SetRight(this.GetStateTable()[index2]);
	}
	
	/// <summary>
	/// Example: interval 32768 and estimate 22017 leave 10751, which is smaller, so the code rises
	/// by 22017 and the interval stays 10751; otherwise the interval becomes the estimate.
	/// Renormalization always follows.
	/// </summary>
	private void CodeLessProbableSymbol(int coarsemode)
	{
		uint estimate = this.GetCurrentState().GetKey();
		this.intervalRegister -= estimate;
		if (this.intervalRegister < estimate)
		{
			this.codeRegister += estimate;
		}
		else
		{
			this.intervalRegister = estimate;
		}
		SetCurrentState(this.GetCurrentState().GetRight());
		this.GetContextStates()[coarsemode] = this.GetCurrentState();
		Renormalize();
	}
	
	/// <summary>
	/// When the reduced interval still has bit 15 set, only the code rises and the state is kept;
	/// otherwise, e.g. 32768 - 22017 = 10751, which is below the estimate, so the interval becomes
	/// 22017, and then the state advances and renormalization runs.
	/// </summary>
	private void CodeMoreProbableSymbol(int coarsemode)
	{
		uint estimate = this.GetCurrentState().GetKey();
		this.intervalRegister -= estimate;
		if ((this.intervalRegister & 32768) == 0)
		{
			if (this.intervalRegister < estimate)
			{
				this.intervalRegister = estimate;
			}
			else
			{
				this.codeRegister += estimate;
			}
			SetCurrentState(this.GetCurrentState().GetLeft());
			this.GetContextStates()[coarsemode] = this.GetCurrentState();
			Renormalize();
		}
		else
		{
			this.codeRegister += estimate;
		}
	}
	
	private void Renormalize()
	{
		// Each time the counter reaches 0 a byte is moved out, which reloads the counter.
		do
		{
			this.intervalRegister <<= 1;
			this.codeRegister <<= 1;
			this.bitCounter--;
			if (this.bitCounter == 0)
			{
				ByteOut();
			}
		}
		while ((this.intervalRegister & 32768) == 0);
	}
	
	private void ByteOut()
	{
		// After a 255 byte, the byte is taken from bit 20 upward and the counter becomes 7.
		// Otherwise bit 27 marks a carry: without it the byte comes from bit 19 upward and the
		// counter becomes 8; with it the previous byte is incremented first, and if it becomes 255
		// the carry bit is cleared and the 7-bit case applies.
		if (this.outputBuffer[this.outputPosition] == 255)
		{
			this.outputPosition++;
			this.outputBuffer[this.outputPosition] = (byte)(this.codeRegister >> 20);
			this.codeRegister &= 1048575u;
			this.bitCounter = 7;
		}
		else if ((this.codeRegister & 134217728) == 0)
		{
			this.outputPosition++;
			this.outputBuffer[this.outputPosition] = (byte)(this.codeRegister >> 19);
			this.codeRegister &= 524287u;
			this.bitCounter = 8;
		}
		else
		{
			this.outputBuffer[this.outputPosition]++;
			if (this.outputBuffer[this.outputPosition] == 255)
			{
				this.codeRegister &= 134217727u;
				this.outputPosition++;
				this.outputBuffer[this.outputPosition] = (byte)(this.codeRegister >> 20);
				this.codeRegister &= 1048575u;
				this.bitCounter = 7;
			}
			else
			{
				this.outputPosition++;
				this.outputBuffer[this.outputPosition] = (byte)(this.codeRegister >> 19);
				this.codeRegister &= 524287u;
				this.bitCounter = 8;
			}
		}
	}
}
