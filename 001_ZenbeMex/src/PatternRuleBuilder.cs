/// <summary>
/// Gives the whole object a label through bsgf and each column index from 0 to width-1 a label
/// through bsgg. Each label is one of the string-table entries -2076936680, -2076511533 or
/// -2076511543, chosen from the kernel lengths of function's entries. With no dictionary entry for
/// the first key, the labels are derived from those lengths, and only when height is at least 3.
/// With an entry, its tokens assign labels explicitly and unlabelled columns are then derived. A
/// final pass checks each column's label against its component count, relabelling or throwing.
/// </summary>
internal sealed class PatternRuleBuilder : ListFormatBase, IPatternRules
{
	public PatternRuleBuilder(int width, int height, byte bitsPerComponent, GridLayoutLoader function, ConfigStore functionDict) : base(width, height, bitsPerComponent)
	{
		int i;
		int j;
		int i11;
		byte mode;
		bool[] flags;
		int i1;
		int i2;
		int i3;
		int i4;
		int i5;
		int i6;
		string token;
		int i8;
		int i10;
		// A null entry selects the derived path; any other value is parsed as tokens.
		string t = functionDict.bsam(StringTable2.Lookup(-2076502670));
		int[] color;
		ConvolutionBase[][] arrayFunction;
		int[] index;
		ConvolutionBase[][] arrayFunction_0;
		ConvolutionBase[][] arrayFunction_1;
		bool b2;
		bool b3;
		if (t == null)
		{
			if (height >= 3)
			{
				if (functionDict.bsan(StringTable2.Lookup(-2076501448)))
				{
					// When this key is present, the whole gets the -2076511533 label and no column
					// label is set in this branch.
					bsgf(StringTable2.Lookup(-2076511533));
				}
				else
				{
					color = new int[crnf];
					// The first three entries' kernel lengths decide the whole's label: lengths
					// 2,2,3 differ and give -2076936680, 0,0,0 give -2076511543, and 4,4,4 give
					// -2076511533.
					for (i1 = 0; i1 < 3; i1++)
					{
						arrayFunction = (ConvolutionBase[][])function.bsgf(i1);
						color[i1] = arrayFunction[0][0].GetKernelLength();
					}
					b2 = false;
					for (i3 = 1; i3 < 3; i3++)
					{
						if (color[i3] != color[0])
						{
							b2 = true;
						}
					}
					if (b2)
					{
						bsgf(StringTable2.Lookup(-2076936680));
					}
					else
					{
						arrayFunction = (ConvolutionBase[][])function.bsgf(0);
						if (arrayFunction[0][0].GetKernelLength() == 0)
						{
							bsgf(StringTable2.Lookup(-2076511543));
						}
						else
						{
							bsgf(StringTable2.Lookup(-2076511533));
						}
					}
					// Each column is labelled by the same rule, using the entries for that column.
					for (i5 = 0; i5 < width; i5++)
					{
						index = new int[crnf];
						for (i4 = 0; i4 < 3; i4++)
						{
							arrayFunction_0 = (ConvolutionBase[][])function.bsgf(i5, i4);
							index[i4] = arrayFunction_0[0][0].GetKernelLength();
						}
						b3 = false;
						for (i6 = 1; i6 < crnf; i6++)
						{
							if (index[i6] != index[0])
							{
								b3 = true;
							}
						}
						if (b3)
						{
							bsgg(i5, (object)StringTable2.Lookup(-2076936680));
						}
						else
						{
							arrayFunction_0 = (ConvolutionBase[][])function.bsgf(i5, 0);
							if (arrayFunction_0[0][0].GetKernelLength() == 0)
							{
								bsgg(i5, (object)StringTable2.Lookup(-2076511543));
							}
							else
							{
								bsgg(i5, (object)StringTable2.Lookup(-2076511533));
							}
						}
					}
				}
			}
			else
			{
				// With fewer than three rows, the whole gets the -2076936680 label and no column
				// is labelled here.
				bsgf(StringTable2.Lookup(-2076936680));
			}
		}
		else
		{
			ErrorReporter2.TextTokenizer tokenizer = new ErrorReporter2.TextTokenizer(t);
			mode = (byte)0;
			flags = null;
			while (tokenizer.edqo())
			{
				token = tokenizer.edqn();
				switch (token[0])
				{
					case 'c':
					{
						throw new System.ArgumentException(StringTable2.Lookup(-2076510959));
					}
					case 't':
					{
						// A 't' token selects the columns that the next keyword applies to; crnn
						// turns it into one flag per column.
						flags = GridBase.crnn(token, crne);
						if (mode == 1)
						{
							mode = (byte)3;
						}
						else
						{
							mode = (byte)2;
						}
						break;
					}
					default:
					{
						if (token.Equals(StringTable2.Lookup(-2076767933)))
						{
							// With no column set pending, the keyword labels the whole; with one
							// pending, it labels each flagged column, going from the last to the
							// first.
							if (mode == 0)
							{
								bsgf(StringTable2.Lookup(-2076936680));
							}
							else
							{
								if (mode == 2)
								{
									for (i11 = flags.Length - 1; i11 >= 0; i11 -= 1)
									{
										if (flags[i11])
										{
											bsgg(i11, (object)StringTable2.Lookup(-2076936680));
										}
									}
								}
							}
						}
						else
						{
							if (token.Equals(StringTable2.Lookup(-2077014266)))
							{
								// This keyword needs at least three rows. For each flagged column
								// it picks -2076511533 when the component count is 1 and
								// -2076511543 otherwise.
								if (height < 3)
								{
									throw new System.ArgumentException(StringTable2.Lookup(-2076510891));
								}
								else
								{
									if (mode == 0)
									{
										bsgf(StringTable2.Lookup(-2076511533));
									}
									else
									{
										if (mode == 2)
										{
											for (i = flags.Length - 1; i >= 0; i -= 1)
											{
												if (flags[i])
												{
													if (GetComponentCount(i, function) == 1)
													{
														bsgg(i, (object)StringTable2.Lookup(-2076511533));
													}
													else
													{
														bsgg(i, (object)StringTable2.Lookup(-2076511543));
													}
												}
											}
										}
									}
								}
							}
							else
							{
								throw new System.ArgumentException(StringTable2.Lookup(-2076510792) + t);
							}
						}
						// Every keyword clears the pending column set, so a 't' token governs only
						// the keyword that follows it.
						mode = 0;
						flags = null;
						break;
					}
				}
			}
			// If no token labelled the whole, it gets -2076936680, and each column for which crnm
			// is false is derived as in the untokenized case.
			if (crnl() == null)
			{
				bsgf(StringTable2.Lookup(-2076936680));
				for (j = 0; j < width; j += 1)
				{
					if (!crnm(j))
					{
						index = new int[crnf];
						for (i2 = 0; i2 < 3; i2++)
						{
							arrayFunction_1 = (ConvolutionBase[][])function.bsgf(j, i2);
							index[i2] = arrayFunction_1[0][0].GetKernelLength();
						}
						bool b5 = false;
						for (i8 = 1; i8 < crnf; i8++)
						{
							if (index[i8] != index[0])
							{
								b5 = true;
							}
						}
						if (b5)
						{
							bsgg(j, (object)StringTable2.Lookup(-2076936680));
						}
						else
						{
							arrayFunction_1 = (ConvolutionBase[][])function.bsgf(j, 0);
							if (arrayFunction_1[0][0].GetKernelLength() == 0)
							{
								bsgg(j, (object)StringTable2.Lookup(-2076511543));
							}
							else
							{
								bsgg(j, (object)StringTable2.Lookup(-2076511533));
							}
						}
					}
				}
			}
			// The final pass runs from the last column and leaves -2076936680 columns alone. A
			// -2076511533 column needs count 1, and count 0 relabels it to -2076511543 unless crnm
			// is true, which throws with the column number. Any other label needs count 0, and
			// count 1 relabels it the other way under the same crnm rule. Any other count throws.
			for (i10 = width - 1; i10 >= 0; i10--)
			{
				if (!((string)bsgg(i10)).Equals(StringTable2.Lookup(-2076936680)))
				{
					if (((string)bsgg(i10)).Equals(StringTable2.Lookup(-2076511533)))
					{
						switch (GetComponentCount(i10, function))
						{
							case 1:
							{
								break;
							}
							case 0:
							{
								if (crnm(i10))
								{
									throw new System.ArgumentException(StringTable2.Lookup(-2076510783) + i10.ToString());
								}
								else
								{
									bsgg(i10, (object)StringTable2.Lookup(-2076511543));
								}
								break;
							}
							default:
							{
								throw new System.ArgumentException(StringTable2.Lookup(-2076511213));
							}
						}
					}
					else
					{
						int i9 = GetComponentCount(i10, function);
						switch (i9)
						{
							case 0:
							{
								break;
							}
							case 1:
							{
								if (crnm(i10))
								{
									throw new System.ArgumentException(StringTable2.Lookup(-2076511196) + i10.ToString());
								}
								else
								{
									bsgg(i10, (object)StringTable2.Lookup(-2076511533));
								}
								break;
							}
							default:
							{
								throw new System.ArgumentException(StringTable2.Lookup(-2076511213));
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Reads the kernel length of each of the crnf entries, from the whole when index is -1 and
	/// from that column otherwise, and returns it only if all of them match. Lengths 1,1,1 give 1,
	/// while 1,0,1 throw.
	/// </summary>
	private int GetComponentCount(int index, GridLayoutLoader function)
	{
		int i;
		int[] compNum = new int[crnf];
		int i0;
		ConvolutionBase[][] arrayFunction;
		for (i = 0; i < crnf; i++)
		{
			if (index == -1)
			{
				arrayFunction = (ConvolutionBase[][])function.bsgf(i);
			}
			else
			{
				arrayFunction = (ConvolutionBase[][])function.bsgf(index, i);
			}
			compNum[i] = arrayFunction[0][0].GetKernelLength();
		}
		bool b0 = false;
		for (i0 = 1; i0 < crnf; i0++)
		{
			if (compNum[i0] != compNum[0])
			{
				b0 = true;
			}
		}
		if (b0)
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2076511114));
		}
		return compNum[0];
	}
}
