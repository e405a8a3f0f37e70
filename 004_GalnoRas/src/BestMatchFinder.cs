[CodecMarker]
internal sealed partial class BestMatchFinder : IStringRenderer {
	/// <summary>
	/// Render returns the text of the candidate with the lowest score, or null when the array is
	/// empty. The comparison is strict, so on a tie the earlier candidate wins.
	/// </summary>
	public string Render(ViewRequestKey request, TextFormatOptions[] candidates) {
		ByteSignature signature = cgib(request);
		FlagSet flags = GetFlags(request);
		TextFormatOptions best = null;
		int bestScore = int.MaxValue;
		foreach(TextFormatOptions candidate in candidates) {
			int score = Score(signature, request.GetLoadOptions(), flags, candidate);
			if(score<bestScore) {
				best = candidate;
				bestScore = score;
				// A score of zero ends the scan at once, so later candidates are never examined,
				// even ones that would also score zero.
				if(score==0)
					break;
			}
		}
		if(best==null)
			return null;
		return best.bnei();
	}
	/// <summary>
	/// A start page from 0 to 255 is added to the view options as a one-byte flag. For example,
	/// page 3 gives WithFlag(3), while -1 or 300 leave the options unchanged.
	/// </summary>
	private static FlagSet GetFlags(ViewRequestKey request) {
		if(request.GetStartPage()<0 || request.GetStartPage()>255)
			return request.GetViewOptions();
		return request.GetViewOptions().WithFlag((byte)request.GetStartPage());
	}
	/// <summary>
	/// The bounds score is weighted by 100, so one unit of bounds difference outweighs the
	/// signature score, which is at most 30. A flag mismatch adds 100000, which outweighs bounds
	/// differences below 1000.
	/// </summary>
	private static int Score(ByteSignature signature, FontBounds bounds, FlagSet flags, TextFormatOptions candidate) {
		return ScoreBounds(bounds, flags, candidate)*100+ScoreSignature(signature, candidate.bnel())+ScoreFlags(signature, flags, candidate);
	}
	private static int ScoreFlags(ByteSignature signature, FlagSet flags, TextFormatOptions candidate) {
		bool requested = signature.GetBytes()[0]==5 || flags.IsTopBitSet();
		bool offered = candidate.bnel().GetBytes()[0]==5 || candidate.bnen().IsTopBitSet();
		// The penalty applies when exactly one side has kind byte 5 or the top flag bit.
		if(requested^offered)
			return 100000;
		return 0;
	}
	private static int ScoreBounds(FontBounds bounds, FlagSet flags, TextFormatOptions candidate) {
		FontBounds other = candidate.bnem();
		FlagSet otherFlags = candidate.bnen();
		return CountMissingBits(bounds.caox(), other.caox())+CountMissingBits(bounds.caoy(), other.caoy())+CountMissingBits(bounds.caoz(), other.caoz())+CountMissingBits(bounds.capa(), other.capa())+CountMissingBits(flags.GetLowWord(), otherFlags.GetLowWord())+CountMissingBits(flags.GetHighWord(), otherFlags.GetHighWord());
	}
	private static int CountMissingBits(uint wanted, uint available) {
		// A bit set in wanted but clear in available survives the mask. For example, wanted 0b1010
		// and available 0b0010 leave 0b1000.
		return BitHelper.aenl((int)wanted&~(int)available);
	}
	/// <summary>
	/// A kind byte of 1 on either side scores 30, and 0 scores 20. Different kinds score 30. Equal
	/// kinds sum bytes 1 to 9, each 0 to 2, for a total of 0 to 18, so each signature needs at
	/// least ten bytes.
	/// </summary>
	private static int ScoreSignature(ByteSignature first, ByteSignature second) {
		byte firstKind = first.GetBytes()[0];
		byte secondKind = second.GetBytes()[0];
		if(firstKind==1 || secondKind==1)
			return 30;
		if(firstKind==0 || secondKind==0)
			return 20;
		if(firstKind!=secondKind)
			return 30;
		int total = 0;
		for(int i=1;i<10;i++)
			total += ScoreByte(first.GetBytes()[i], second.GetBytes()[i]);
		return total;
	}
	/// <summary>
	/// The rules match ScoreSignature: 1 on either side gives 2, 0 gives 1, different values give 2
	/// and equal values give 0.
	/// </summary>
	private static int ScoreByte(byte first, byte second) {
		if(first==1 || second==1)
			return 2;
		if(first==0 || second==0)
			return 1;
		if(first!=second)
			return 2;
		return 0;
	}
}
