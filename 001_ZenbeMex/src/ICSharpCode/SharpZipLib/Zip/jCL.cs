/*
 * Parses a configuration string into lists of FCL entries and registers them with the base class;
 * if there is no string, it registers one default entry instead. The string is read as tokens. A
 * kind name opens an entry. The next five numbers fill that entry's t, v, B, n and c in that
 * order. A token starting with 't' closes the current group and starts the next one. Each group is
 * passed to lCDiFN or to lCDiFM, and if lCDiFg() is still null at the end, a default entry is
 * installed.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	using System;
	using System.Collections;

	sealed class jCL : lCD
	{
		public jCL(int x, int y, byte layers)
			: base(x, y, layers)
		{
			// Only a layers value of exactly 1 is accepted; any other value throws.
			if (layers != 1) throw new InvalidOperationException(YFP.O(-746287734));
		}
		public jCL(int x, int y, int layers, xCD ecd, byte zip64, GCp programInfo)
			: base(x, y, zip64)
		{
			int maxSize;
			int eocdPosition = -1;
			String volumeLabel = programInfo.GCpiFt(YFP.O(-746287777));
			if (volumeLabel == null)
			{
				// The default kind depends on whether the second key is present; the same choice
				// is repeated at each fallback further down.
				if (programInfo.GCpiFt(YFP.O(-746287796)) == null)
					eocdPosition = GetKind(YFP.O(-746243577));
				else
					eocdPosition = GetKind(YFP.O(-746562845));
				if (eocdPosition == -1) throw new ArgumentException(YFP.O(-746287817) + volumeLabel + YFP.O(-745832248));
				FCL[] singleSplitEntry = new FCL[1];

				// The default entry is built with y, xCDiFv()+1 and layers, the same upper bounds
				// the parser checks against below.
				singleSplitEntry[0] = new FCL(eocdPosition, 0, y, 0, ecd.xCDiFv() + 1, layers);
				lCDiFN(singleSplitEntry);
			}
			else
			{
				bool inMinSize;
				byte type;
				bool[] jump;
				int rulenumber;
				String nextparsit = null;
				int parsenumber;
				FCL[] jumps;
				FCL split;
				ArrayList splitEntryArray;
				xFv.ayv split4j = new xFv.ayv(volumeLabel);
				type = 0;
				jump = null;
				nextparsit = null;
				inMinSize = false;
				maxSize = 0;
				splitEntryArray = new ArrayList(10);
				parsenumber = 0;
				split = null;
				while (split4j.m())
				{
					nextparsit = split4j.n();
					// A 't' token first flushes the entries gathered so far, then gets the mask
					// for the next group from lCD.y.
					if (nextparsit[0] == 't')
					{
						if (splitEntryArray.Count > 0)
						{//add previously gathered split list
							// The flush overwrites c, B and n on the most recently created entry
							// with their full-range values, replacing anything parsed for them.
							split.c = y;
							split.B = layers;
							split.n = ecd.xCDiFv() + 1;
							jumps = new FCL[splitEntryArray.Count];
							splitEntryArray.CopyTo(jumps);
							// type is still 0 only for entries that come before the first 't'
							// token; those go to lCDiFN.
							if (type == 0)
								lCDiFN(jumps);
							else if (type == 2)
							{
								// Each group index whose mask flag is set receives the same array,
								// visited from the highest index down.
								for (rulenumber = jump.Length - 1; rulenumber >= 0; rulenumber--)
								{
									if (jump[rulenumber]) lCDiFM(rulenumber, jumps);
								}
							}
						}
						splitEntryArray.Clear();
						// The -1 never reaches the switch, because the next kind token resets
						// maxSize to 0.
						maxSize = -1;
						inMinSize = false;
						jump = lCD.y(nextparsit, this.v);
						type = 2;
						continue;
					}
					if (inMinSize)
					{
						try
						{
							parsenumber = Int32.Parse(nextparsit);
						}
						catch (FormatException e)
						{
							throw new ArgumentException(YFP.O(-746287854) + volumeLabel, e);
						}
						// maxSize selects the field. For example, the tokens after a kind name "1
						// 2 3 4 5" set t=1, v=2, B=3, n=4 and c=5, subject to the checks below.
						switch (maxSize)
						{
							case 0:
								// t and v throw when out of range, while B, n and c only throw
								// when negative and are clamped at their upper bounds.
								if (parsenumber < 0 ||
									parsenumber > ecd.xCDiFv() + 1)
									throw new ArgumentException(YFP.O(-746286383) + parsenumber.ToString());
								split.t = parsenumber;
								break;
							case 1:
								if (parsenumber < 0 || parsenumber > y)
									throw new ArgumentException(YFP.O(-746286425) + parsenumber.ToString());
								split.v = parsenumber;
								break;
							case 2:
								if (parsenumber < 0)
									throw new ArgumentException(YFP.O(-746286474) + parsenumber.ToString());
								if (parsenumber > layers)
									parsenumber = layers;
								split.B = parsenumber;
								break;
							case 3:
								if (parsenumber < 0)
									throw new ArgumentException(YFP.O(-746286524) + parsenumber.ToString());
								if (parsenumber > ecd.xCDiFv() + 1)
									parsenumber = ecd.xCDiFv() + 1;
								split.n = parsenumber;
								break;
							case 4:
								if (parsenumber < 0)
									throw new ArgumentException(YFP.O(-746286552) + parsenumber.ToString());
								if (parsenumber > y)
									parsenumber = y;
								split.c = parsenumber;
								break;
						}
						// After the fifth number the parser goes back to expecting a kind name.
						if (maxSize < 4)
						{
							maxSize++;
							inMinSize = true;
						}
						else if (maxSize == 4)
						{
							maxSize = 0;
							inMinSize = false;
						}
						else
						{
							throw new InvalidOperationException(YFP.O(-746286083) + volumeLabel);
						}
						continue;
					}
					if (inMinSize == false)
					{
						// A token that is neither a 't' token nor an expected number must be a
						// known kind; anything else throws.
						eocdPosition = GetKind(nextparsit);
						if (eocdPosition == -1)
							throw new ArgumentException(YFP.O(-746287817) + nextparsit + YFP.O(-745832248));
						inMinSize = true;
						maxSize = 0;
						if (splitEntryArray.Count == 0)
						{
							split = new FCL(eocdPosition, 0, y, 0, ecd.xCDiFv() + 1, layers);
						}
						else
						{
							split = new FCL(eocdPosition, 0, y, 0, ecd.xCDiFv() + 1, layers);
						}
						splitEntryArray.Add(split);
					}
				}//end while
				// A string that yields no entries, such as one made only of 't' tokens, falls back
				// to the default entry.
				if (splitEntryArray.Count == 0)
				{//no entry found, revert to default
					if (programInfo.GCpiFt(YFP.O(-746287796)) == null)
						eocdPosition = GetKind(YFP.O(-746243577));
					else
						eocdPosition = GetKind(YFP.O(-746562845));
					if (eocdPosition == -1)
						throw new ArgumentException(YFP.O(-746287817) + volumeLabel + YFP.O(-745832248));
					FCL[] singleSplitEntry = new FCL[1];
					singleSplitEntry[0] = new FCL(eocdPosition, 0, y, 0, ecd.xCDiFv() + 1, layers);
					lCDiFN(singleSplitEntry);
					return;
				}
				else
				{
					// This repeats the in-loop flush for the last group, since no trailing 't'
					// token triggers it.
					split.c = y;
					split.B = layers;
					split.n = ecd.xCDiFv() + 1;
					jumps = new FCL[splitEntryArray.Count];
					splitEntryArray.CopyTo(jumps);
					if (type == 0)
						lCDiFN(jumps);
					else if (type == 2)
					{
						for (rulenumber = jump.Length - 1; rulenumber >= 0; rulenumber--)
						{
							if (jump[rulenumber]) lCDiFM(rulenumber, jumps);
						}
					}
				}
				// This runs only if registration left lCDiFg() null.
				if (lCDiFg() == null)
				{//redo with default
					int sysPosCount = 0;
					// The loop counts the cells of t that are zero across the whole x by y grid;
					// any zero cell makes the default entry the fallback.
					for (int ctr = x - 1; ctr >= 0; ctr--)
						for (int column4c = y - 1; column4c >= 0; column4c--)
							if (this.t[ctr][column4c] == 0) sysPosCount++;
					if (sysPosCount != 0)
					{
						if (programInfo.GCpiFt(YFP.O(-746287796)) == null)
							eocdPosition = GetKind(YFP.O(-746243577));
						else
							eocdPosition = GetKind(YFP.O(-746562845));
						if (eocdPosition == -1)
							throw new ArgumentException(YFP.O(-746287817) + volumeLabel + YFP.O(-745832248));
						FCL[] singleSplitEntry = new FCL[1];

						singleSplitEntry[0] = new FCL(eocdPosition, 0, y, 0, ecd.xCDiFv() + 1, layers);
						lCDiFN(singleSplitEntry);
						return;
					}
					lCDiFN(lCDiFV(0, 0));
					// After registering lCDiFV(0, 0), the marker in t[0][0] decides which cells
					// are reset to 0 and which slot is nulled: row 0 for 2, column 0 for 1, and
					// the single cell plus one m entry for 3.
					switch (this.t[0][0])
					{
						case 2:
							for (eocdPosition = y - 1; eocdPosition >= 0; eocdPosition--)
							{
								if (this.t[0][eocdPosition] == 2) this.t[0][eocdPosition] = 0;
							}
							this.b[0] = null;
							break;
						case 1:
							for (eocdPosition = x - 1; eocdPosition >= 0; eocdPosition--)
							{
								if (this.t[eocdPosition][0] == 1) this.t[eocdPosition][0] = 0;
							}
							this.B[0] = null;
							break;
						case 3:
							this.t[0][0] = 0;
							this.m[YFP.O(-746234045)] = null;
							break;
					}
				}
			}
		}

		private int GetKind(String what)
		{
			if (what.Equals(YFP.O(-746243577))) return 1;
			else if (what.Equals(YFP.O(-746562845))) return 0;
			else if (what.Equals(YFP.O(-746286137))) return 3;
			else if (what.Equals(YFP.O(-746286154))) return 4;
			else if (what.Equals(YFP.O(-746286171))) return 2;
			else
			{
				// Unknown names give -1, which every caller turns into an ArgumentException.
				return -1;
			}
		}
	}
}
