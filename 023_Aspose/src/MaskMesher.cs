/// <summary>
/// Turns the set bits of a mask into filled rectangles.
/// </summary>
internal sealed class MaskMesher
{
	private global::FallbackSample target;
	private double moduleSize;
	
	public MaskMesher(global::FallbackSample target, double moduleSize) 
	{ 
		this.target = target; 
		this.moduleSize = moduleSize; 
	}
	
	/// <summary>
	/// Adds one rectangle for every horizontal run of set bits in the mask.
	/// </summary>
	/// <param name="mask">The mask to mesh.</param>
	public void MeshMask(qY.aqs mask) 
	{
		global::MaskMesher.MaskRun run = global::MaskMesher.MaskRun.Empty;
		for (int row = 0 ; row < mask.t() ; ++row) 
		{
			for (int column = 0 ; column < mask.c() ; ++column) 
			{
				// Bits are packed row by row, most significant bit first: in a 10-wide mask, row
				// 1, column 3 is bit 13, which is byte 1 with mask 1 << 2.
				int bitIndex = row * mask.c() + column;
				int byteIndex = (int)(bitIndex / 8d);
				int bitOffset = bitIndex - byteIndex * 8;
				if ((((global::qY.aqp)(mask)).d()[byteIndex] & (1 << (7 - bitOffset))) != 0) 
				{
					if (run.IsEmpty()) 
					{
						run = new global::MaskMesher.MaskRun(column, row);
					}
					else 
					{
						// Any clear bit closes the open run, so extending by one column keeps
						// EndColumn on the last set bit.
						run.EndColumn = run.EndColumn + 1;
					}
				}
				else if (!run.IsEmpty()) 
				{
					this.AddRun(mask, run);
					run = global::MaskMesher.MaskRun.Empty;
				}
			}
			
			// The run is flushed at the end of each row, so a rectangle never spans two rows.
			if (!run.IsEmpty()) 
			{
				this.AddRun(mask, run);
				run = global::MaskMesher.MaskRun.Empty;
			}
		}
	}
	
	private void AddRun(qY.aqs mask, global::MaskMesher.MaskRun run) 
	{
		double left = (run.StartColumn + mask.n()) * this.moduleSize;
		// EndColumn is inclusive, hence the extra moduleSize added to the right edge below.
		double right = (run.EndColumn + mask.n()) * this.moduleSize;
		// The expression reduces to (B() - Row) * moduleSize, flipping rows so that y falls as Row
		// rises.
		double bottom = (mask.t() - run.Row - (mask.t() - mask.B())) * this.moduleSize;
		// Five points trace the rectangle: nW at the bottom-left, three tW corners, then vW back
		// at the start.
		target.jfiFd().d().d(new global::nW(left, bottom));
		target.jfiFd().d().d(new global::tW(left, bottom + this.moduleSize));
		target.jfiFd().d().d(new global::tW(right + this.moduleSize, bottom + this.moduleSize));
		target.jfiFd().d().d(new global::tW(right + this.moduleSize, bottom));
		target.jfiFd().d().d(new global::vW(left, bottom));
	}
	
	private struct MaskRun
	{
		public int StartColumn;
		
		public int EndColumn;
		
		public int Row;
		
		public MaskRun(int startColumn, int row)
		{
			this.StartColumn = startColumn;
			this.EndColumn = this.StartColumn;
			this.Row = row;
		}
		
		public static global::MaskMesher.MaskRun Empty = new global::MaskMesher.MaskRun(-1, -1);
		
		public bool IsEmpty() 
		{
			// Only StartColumn and Row mark emptiness, with Empty being (-1, -1).
			return this.StartColumn == global::MaskMesher.MaskRun.Empty.StartColumn && this.Row == global::MaskMesher.MaskRun.Empty.Row;
		}
	}
}
