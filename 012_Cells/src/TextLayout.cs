/*
 * Lays out a list of text items inside a rectangle and draws them, optionally rotated about the
 * rectangle's center. Render splits the items into line breaks, pattern matches and words, then
 * measures each one and scales the result by widthScale and heightScale. It then flows the items
 * left to right with wrapping (LayoutLeft), shifts rows sideways (AlignRows or
 * AlignCenterHorizontally) and down (AlignVertically), and lines up mixed heights within a row
 * (AdjustBaselines) before drawing. The item list handed to the constructor is edited in place:
 * entries are inserted, replaced, removed and given positions. canvas and antiAlias are assigned
 * only in Render, so every measuring helper depends on Render having run first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Text.RegularExpressions;
using System.Drawing.Drawing2D;

internal sealed class TextLayout
{
	/// <summary>
	/// Assigned on each Render call. BreakString, SplitItems and GetFontHeight read it, so they
	/// must not run before Render.
	/// </summary>
	private Canvas canvas;
	private bool antiAlias;
	private RectangleF bounds;
	/// <summary>
	/// Render compares ajkx() and ajkw() with StringAlignment to pick the vertical and the
	/// horizontal layout path.
	/// </summary>
	private PathMetrics metrics;
	private Font font;
	/// <summary>
	/// The height of the pooled measuring string in the layout font, times heightScale. Rows that
	/// recorded no item height advance by this amount.
	/// </summary>
	private float lineHeight;
	private float widthScale;
	private float heightScale;
	/// <summary>
	/// Shared with the caller and changed in place by every layout step, so a second Render call
	/// starts from the already split and positioned items.
	/// </summary>
	private ArrayList items;
	/// <summary>
	/// Read only on the bottom-aligned, near-aligned path, where it turns on
	/// AlignCenterHorizontally.
	/// </summary>
	private bool visible = false;

	/// <summary>
	/// Constructor
	/// </summary>
	public TextLayout(RectangleF rect, PathMetrics sf, ArrayList al, Font f, float hscale, float wscale)
	{
		// A copy of the rectangle; SplitItems may shift its Y or shrink its Height for symbol
		// fonts, and that change stays for later calls.
		bounds = rect;
		metrics = sf;
		items = al;
		font = f;
		widthScale = hscale;
		heightScale = wscale;
	}

	/// <summary>
	/// Gets the flag that centers bottom-left aligned text horizontally.
	/// </summary>
	public bool IsVisible()
	{
		return this.visible;
	}

	/// <summary>
	/// Sets the flag that centers bottom-left aligned text horizontally.
	/// </summary>
	public void SetVisible(bool b)
	{
		this.visible = b;
	}

	/// <summary>
	/// Lays out and draws the text items, rotated by the given angle.
	/// </summary>
	public void Render(Canvas gc, float angle, bool enableAA)
	{
		// A zero or negative width or height draws nothing and leaves canvas unset.
		if(!HasValidBounds())
			return;
		canvas = gc;
		antiAlias = enableAA;

		//calculate the line height
		SizeF sf = canvas.lpn(StringPool.Lookup(-187874514), font);
		// Computed before the empty-list check, so lineHeight is refreshed even when there is
		// nothing to draw.
		lineHeight = sf.Height * heightScale;

		if(items == null || items.Count <= 0)
			return;

		//(1) split the text items
		SplitItems(items);
		//(2) align the items
		//top
		if(metrics.ajkx() == StringAlignment.Near)
		{
			//horizontal alignment
			if(metrics.ajkw() == StringAlignment.Near)
			{
				// Every path starts with LayoutLeft and ends with AdjustBaselines. AlignRows(true)
				// centers each row, and AlignRows(false) pushes each row to the right edge.
				LayoutLeft(items);
				AdjustBaselines(items);
			}
			else if(metrics.ajkw() == StringAlignment.Center)
			{
				LayoutLeft(items);
				AlignRows(items,true);
				AdjustBaselines(items);
			}
			else
			{
				LayoutLeft(items);
				AlignRows(items,false);
				AdjustBaselines(items);
			}
		}
		else if(metrics.ajkx() == StringAlignment.Far)	//bottom
		{
			//horizontal alignment
			if(metrics.ajkw() == StringAlignment.Near)
			{
				LayoutLeft(items);
				// Bottom-left text is centered sideways only when the visible flag is set;
				// AlignVertically(false) then moves the whole block down against the bottom edge.
				if(IsVisible())
					AlignCenterHorizontally(items,true);
				AlignVertically(items,false);
				AdjustBaselines(items);
			}
			else if(metrics.ajkw() == StringAlignment.Center)
			{
				LayoutLeft(items);
				AlignRows(items,true);
				AlignVertically(items,false);
				AdjustBaselines(items);
			}
			else	//right
			{
				LayoutLeft(items);
				AlignRows(items,false);
				AlignVertically(items,false);
				AdjustBaselines(items);
			}
		}
		else	//center
		{
			if(metrics.ajkw() == StringAlignment.Near)
			{
				LayoutLeft(items);
				// AlignVertically(true) centers the block vertically instead of moving it to the
				// bottom.
				AlignVertically(items,true);
				AdjustBaselines(items);
			}
			else if(metrics.ajkw() == StringAlignment.Center)
			{
				LayoutLeft(items);
				AlignRows(items,true);
				AlignVertically(items,true);
				AdjustBaselines(items);
			}
			else
			{
				LayoutLeft(items);
				AlignRows(items,false);
				AlignVertically(items,true);
				AdjustBaselines(items);
			}

		}

		// draw the string
		GraphicsState oldState=null;
		//the center point of the bounds
		PointF strCenterPoint= new PointF(bounds.Left + bounds.Width/2, bounds.Top + bounds.Height / 2);
		// With a nonzero angle the graphics state from lpx() is kept for restoring, lpt gets the
		// center point and lpn gets the angle, so each draw point must then be made relative to
		// that center.
		if(angle !=  0 )
		{
			//Save the old status
			oldState = canvas.lpx();
			//move the origin to the center of the bounds
			canvas.lpt(strCenterPoint.X,strCenterPoint.Y);

			canvas.lpn(angle);
		}
		foreach(LabelItem am in items)
		{
			// Kind 0 items (line breaks) and kind 1 items (pattern matches) take up layout space
			// but are never drawn.
			if(am.bwbx != (LabelAlignment)2)	//only text items are drawn
				continue;

			StringFormat sf3;
			sf3 = new StringFormat(StringFormat.GenericTypographic);

			PointF pt = am.bwbw.Location;
			PointF ptDraw = new PointF(pt.X, pt.Y);
			// Items lying outside the bounds beyond the 5-unit tolerance are skipped rather than
			// clipped.
			if(IsInsideBounds(am))
			{
				if(angle!=0)
				{
					// Done in step with the lpt call, which took the same center point. For
					// example, center (50,20) and item at (10,5) gives a draw point of (-40,-15).
					ptDraw.X -= strCenterPoint.X;
					ptDraw.Y -= strCenterPoint.Y;
				}

				using(SolidBrush br = new SolidBrush(am.bwce()))
					canvas.lpn(am.bwcc(),am.bwcd(),br,ptDraw,sf3);
			}
			// Disposed for every item, whether it was drawn or skipped.
			sf3.Dispose();
		}
		if(angle != 0)
		{
			// Hands back the state saved before the rotation, so later drawing on the canvas is
			// not rotated.
			canvas.lpn(oldState);
		}
	}

	/// <summary>
	/// To determinte a text would be drawn or not.
	/// </summary>
	/// <param name="m"></param>
	/// <returns></returns>
	private bool IsInsideBounds(LabelItem m)
	{
		// Each edge may overhang by up to 5 units. With bounds.X = 10, an item at X = 6 still
		// passes, and one at X = 4 is rejected.
		if(m.bwbw.X < this.bounds.X - 5 )
			return false;
		if(m.bwbw.Y < this.bounds.Y - 5)
			return false;
		if(m.bwbw.Right > this.bounds.Right + 5)
			return false;
		if(m.bwbw.Bottom > this.bounds.Bottom + 5)
			return false;

		return true;
	}

	/// <summary>
	/// Check paramter(s).
	/// </summary>
	/// <returns></returns>
	private bool HasValidBounds()
	{
		if(this.bounds.Width <= 0 || this.bounds.Height <= 0)
			return false;
		return true;
	}

	/// <summary>
	/// (1).split at the line breaks;
	/// (2).split at the special characters;
	/// (3).split into words and measure the items;
	/// </summary>
	/// <param name="al"></param>
	private void SplitItems(ArrayList al)
	{
		//(1).
		Regex r = new Regex(StringPool.Lookup(-187705509));
		// First pass. Each item that the pooled pattern splits into more than one part is replaced
		// by text items (kind 2), with an empty kind 0 break item between consecutive parts.
		for(int i=0;i<al.Count;i++)
		{
			LabelItem cav = (LabelItem)al[i];
			string[] strS = r.Split(cav.bwcc());
			if(strS.Length > 1)
			{
				// New items are inserted at i and i is advanced, so the original item stays at
				// al[i] until it is removed. Parts "a","b" give a, break, b. Parts "a","" give a,
				// break, because a trailing empty part stops the loop only after the break has
				// been added. Parts "","a" give break, a.
				for(int j=0;j<strS.Length;j++)
				{
					if(strS[j] != string.Empty)
					{
						LabelItem ac = new LabelItem(strS[j],cav.bwcd(),cav.bwce(),(LabelAlignment)2);
						al.Insert(i, ac);
						i++;
					}
					else if(strS[j]==string.Empty && j == strS.Length - 1)
						break;

					//insert NewLine
					if(j != strS.Length - 1)
					{
						LabelItem ac = new LabelItem(string.Empty,cav.bwcd(),cav.bwce(),(LabelAlignment)0);
						al.Insert(i, ac);
						i++;
					}
				}

				// Removing the original and stepping i back lands the loop on the next original
				// item, so inserted parts are not split again.
				al.RemoveAt(i);
				i--;
			}
		}

		//(2)
		r = new Regex(StringPool.Lookup(-188070403));
		// Second pass. Each match of the second pooled pattern becomes a kind 1 item, and the text
		// around the matches becomes kind 2 items.
		for(int i=0;i<al.Count;i++)
		{
			LabelItem cav = (LabelItem)al[i];
			MatchCollection mtc = r.Matches(cav.bwcc());
			if(mtc.Count > 0)
			{
				int lastMatchIndex = 0;
				for(int j=0;j<mtc.Count;j++)
				{
					//the text before the special character
					if(mtc[j].Index > lastMatchIndex)
					{
						LabelItem ac = new LabelItem(cav.bwcc().Substring(lastMatchIndex,mtc[j].Index - lastMatchIndex),cav.bwcd(),cav.bwce(),(LabelAlignment)2);
						al.Insert(i, ac);
						i++;
					}

					//the special character
					LabelItem ac2 = new LabelItem(mtc[j].Value,cav.bwcd(),cav.bwce(),(LabelAlignment)1);
					al.Insert(i, ac2);
					i++;

					lastMatchIndex = mtc[j].Index + mtc[j].Value.Length;

					//the text after the last match
					if(j == mtc.Count - 1 && lastMatchIndex <= cav.bwcc().Length - 1)
					{
						// The tail is added only if characters remain after the last match. For a
						// 4-character text with a one-character match at index 2, this gives the
						// text before the match (indexes 0-1), the match, and the tail (index 3).
						LabelItem ac = new LabelItem(cav.bwcc().Substring(lastMatchIndex,cav.bwcc().Length - lastMatchIndex),cav.bwcd(),cav.bwce(),(LabelAlignment)2);
						al.Insert(i, ac);
						i++;
					}
				}

				al.RemoveAt(i);
				i--;
			}
		}

		//(3)
		//across line split
		SplitWords(al);

		// Break items are measured with the same pooled string used for lineHeight, in their own
		// font, so a break gets a line's height. All other items are measured by their own text.
		// Both results are scaled.
		for(int i=0;i<al.Count;i++)
		{
			LabelItem cav = (LabelItem)al[i];
			if(cav.bwbx != (LabelAlignment)0)
			{
				SizeF sf = ExportHelper.MeasureTextSize(canvas,antiAlias, cav.bwcc(),cav.bwcd());
				sf.Width *= widthScale;
				sf.Height *= heightScale;
				cav.bwby = sf;
			}
			else
			{
				SizeF sf = ExportHelper.MeasureTextSize(canvas, antiAlias, StringPool.Lookup(-187874514), cav.bwcd());
				sf.Width *= widthScale;
				sf.Height *= heightScale;
				cav.bwby = sf;
			}
		}

		// Reduce the height of symbol fonts
		for(int i=0;i<al.Count;i++)
		{
			LabelItem cav = (LabelItem)al[i];
			// For symbol fonts the measured height is replaced by the rounded-up result of
			// ChildShape.pnv, using the item's font size plus 2, truncated to int and times 100.
			if(ExportHelper.IsSymbolFont(cav.bwcd()))
			{
				SizeF sz = cav.bwby;
				float y1 = sz.Height;
				float y2 = ExportHelper.CeilingToInt((double)ChildShape.pnv(new ItemLayoutInfo(){adlb = (int)(cav.bwcd().Size + 2f) * 100, adla = (FitMode)1}, y1));
				sz.Height = y2;
				cav.bwby = sz;

				if(i==0)
				{
					if(metrics.ajkx() == StringAlignment.Near || metrics.ajkx() == StringAlignment.Center)
					{
						// Half of the height change moves the layout box. For example, y1 = 20 and
						// y2 = 16 raise bounds.Y by 2 for top or center alignment when the first
						// item uses a symbol font.
						this.bounds.Y -= (y1 - y2) / 2f;
					}
				}
				if(i == al.Count - 1)
				{
					if(metrics.ajkx() == StringAlignment.Far)
					{
						// For bottom alignment, a symbol font on the last item shrinks
						// bounds.Height by half of the change instead.
						this.bounds.Height -= (y1 - y2) / 2f;
					}
				}
			}
		}

	}

	/// <summary>
	/// break the text items into words.
	/// </summary>
	/// <param name="al"></param>
	private void SplitWords(ArrayList al)
	{
		// Each text item that TextLayoutBase.ExtractWords returns as more than one word is
		// replaced by one kind 2 item per word. Font and color are copied, and the same
		// insert-then-remove indexing as in SplitItems is used.
		for(int i=0;i<al.Count;i++)
		{
			LabelItem vCommInfo = (LabelItem)al[i];
			if(vCommInfo.bwbx == (LabelAlignment)2)
			{
				ArrayList strVll_s = TextLayoutBase.ExtractWords(vCommInfo.bwcc());
				if(strVll_s.Count > 1)
				{
					for(int j=0;j<strVll_s.Count;j++)
					{
						LabelItem vCommInfo2 = new LabelItem((string)strVll_s[j],vCommInfo.bwcd(),vCommInfo.bwce(),(LabelAlignment)2);
						al.Insert(i, vCommInfo2);
						i++;
					}

					al.RemoveAt(i);
					i--;
				}
			}
		}
	}

	/// <summary>
	/// Applies a font name and a list of style names to the font spec.
	/// </summary>
	private void ParseFontSpec(FontSpec g, string s)
	{
		// Text before the first comma goes to tij as the name. Each space-separated token after
		// the comma is handed to StyleNameApplier, so "X,a b" applies "a" and then "b", and a
		// string with no comma is used whole as the name.
		int i = s.IndexOf(',');
		if(i == -1)
		{
			g.tij(s,false,(LinkTarget)0);
			return;
		}

		g.tij(s.Substring(0,i),false,(LinkTarget)0);

		s = s.Substring(i+1);
		string[] ss = s.Split(' ');
		for(int j=0;j<ss.Length;j++)
		{
			StyleNameApplier.ApplyNamedStyle(g,ss[j]);
		}
	}

	/// <summary>
	/// break a sting into two portion.the first string's width is not greater than will
	/// </summary>
	private string[] BreakString(string strsrc, float will, Font f)
	{
		// Null or empty input yields two empty strings. A single character yields a one-element
		// array, which is why callers check Length > 1 before using a second part.
		if(strsrc == null || strsrc.Length < 1 )
			return new string[2]{string.Empty,string.Empty};

		string[] strS = new string[2];
		if(strsrc.Length == 1)
		{
			return new string[1]{strsrc};
		}

		// Grows the prefix one character at a time until its measured width exceeds the limit.
		// With a limit of 10 and widths a=4, ab=8, abc=12, the result is "ab" and "c". If the very
		// first character is too wide, the first part is empty.
		for(int i=1; i<=strsrc.Length; i++)
		{
			string sTemp = strsrc.Substring(0,i);
			SizeF sf = ExportHelper.MeasureTextSize(canvas,antiAlias , sTemp,f);
			if(sf.Width > will)
			{
				strS[0] = strsrc.Substring(0,i-1);
				strS[1] = strsrc.Substring(i-1);
				break;
			}
		}
		return strS;
	}
	/// <summary>
	/// ParseLeft
	/// </summary>
	private void LayoutLeft(ArrayList al)
	{
		// osPt is the pen position, starting at the top-left corner. maxAscent holds the tallest
		// item height on the current row, with float.MinValue meaning none yet. A row ends by
		// advancing Y by maxAscent, or by lineHeight if no height was recorded.
		PointF osPt = bounds.Location;
		float maxAscent = float.MinValue;
		//first item left-top alignment.
		for(int i=0;i<al.Count;i++)
		{
			LabelItem cav = (LabelItem)al[i];

			float remainLen = bounds.Right - osPt.X;
			if(cav.bwbx == (LabelAlignment)0)
			{
				// A break spans the full width at the current row. The next row starts below it,
				// using the break's own height only when no item height was recorded on the row.
				cav.bwbw = new RectangleF(bounds.X,osPt.Y,bounds.Width,cav.bwby.Height);
				osPt = new PointF(bounds.Location.X, osPt.Y + (maxAscent == float.MinValue ? cav.bwby.Height : maxAscent));
				maxAscent = float.MinValue;
			}
			else if(cav.bwbx == (LabelAlignment)1)
			{
				// A matched item that does not fit has its width cut to the space left, and the
				// row ends after it. Matched items never raise maxAscent.
				if(cav.bwby.Width < remainLen)
				{
					cav.bwbw.Location = osPt;
					cav.bwbw.Size = cav.bwby;
					osPt.X += cav.bwby.Width;
				}
				else
				{
					cav.bwby.Width = remainLen;
					cav.bwbw.Location = osPt;
					cav.bwbw.Size = cav.bwby;

					osPt.X = bounds.X;
					osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
					maxAscent = float.MinValue;
				}
			}
			else if(cav.bwbx == (LabelAlignment)2)
			{
				LabelItem preCommInfo = null;
				LabelItem nextCommInfo = null;
				if(i>0)
					preCommInfo = (LabelItem)al[i-1];
				if(i+1 < al.Count)
					nextCommInfo = (LabelItem)al[i+1];

				//a word
				if(preCommInfo == null || preCommInfo.bwbx != (LabelAlignment)1)
				{
					// A word not preceded by a matched item is placed at the pen when it fits;
					// reaching the exact remaining width also closes the row.
					if(cav.bwby.Width < remainLen)
					{
						cav.bwbw.Location = osPt;
						cav.bwbw.Size = cav.bwby;
						if(maxAscent < cav.bwby.Height)
							maxAscent = cav.bwby.Height;
						osPt.X += cav.bwby.Width;
					}
					else if(cav.bwby.Width == remainLen)
					{
						cav.bwbw.Location = osPt;
						cav.bwbw.Size = cav.bwby;
						if(maxAscent < cav.bwby.Height)
							maxAscent = cav.bwby.Height;
						osPt.X += cav.bwby.Width;
						osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
						maxAscent = float.MinValue;
						continue;
					}
					else
					{
						//Breakdown string
						string[] fAndB = BreakString(cav.bwcc(),remainLen,cav.bwcd());

						// An overlong word is split so the first part fits the remaining width.
						// That part replaces the item at i, and the original item, now holding the
						// remainder, is reinserted at i+1. For example, with 10 units left and
						// "abc" as above, "ab" is placed and "c" is laid out on the next pass of
						// the loop.
						LabelItem fNewCommInfo = new LabelItem(fAndB[0],cav.bwcd(),cav.bwce(),(LabelAlignment)2);
						fNewCommInfo.bwbw = new RectangleF(osPt, new SizeF(remainLen, cav.bwby.Height));

						fNewCommInfo.bwby = ExportHelper.MeasureTextSize(canvas,antiAlias, fAndB[0],cav.bwcd());

						// The first part can still be too wide when BreakString returned a single
						// character unbroken; it then moves to the start of the next row.
						if(fNewCommInfo.bwby.Width > remainLen)
						{
							osPt.X = bounds.X;
							osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
						}
						fNewCommInfo.bwbw.Location = osPt;

						al.Insert(i,fNewCommInfo);
						al.RemoveAt(i + 1);

						osPt.X += fNewCommInfo.bwby.Width;

						if(fAndB.Length >1)
						{
							cav.bwcc(fAndB[1]);
							cav.bwby = ExportHelper.MeasureTextSize(canvas,antiAlias, cav.bwcc(),cav.bwcd());
							if(maxAscent < cav.bwby.Height)
								maxAscent = cav.bwby.Height;
							if(cav.bwby.Width > remainLen)
							{
								osPt.X = bounds.X;
								osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
							}
							cav.bwbw.Location = osPt;
							al.Insert(i+1,cav);
						}
						maxAscent = float.MinValue;
					}
				}
				else	//after a special character
				{
					// After a matched item, this word and the following text items are summed as
					// one run. The run stops before a non-text item or one starting with a CJK
					// ideograph, or as soon as the sum passes the space left; j ends one past the
					// run.
					if(cav.bwby.Width <= remainLen)
					{
						float addup = cav.bwby.Width;
						int j = i+1;
						for(; j < al.Count && nextCommInfo.bwbx == (LabelAlignment)2; j++)
						{
							nextCommInfo = (LabelItem)al[j];
							if(nextCommInfo.bwbx != (LabelAlignment)2 || IsCjkCharacter(nextCommInfo.bwcc()))
								break;

							addup += nextCommInfo.bwby.Width;

							if(addup > remainLen)	//wait for next line
							{
								break;
							}
						}
						//
						if(addup < remainLen)
						{
							// The whole run fits: its items are placed side by side. i is left on
							// the run's last item, because the for loop adds one.
							while (i < j)
							{
								nextCommInfo = (LabelItem)al[i];
								nextCommInfo.bwbw.Location = osPt;
								nextCommInfo.bwbw.Size = nextCommInfo.bwby;
								if (maxAscent < nextCommInfo.bwby.Height)
									maxAscent = nextCommInfo.bwby.Height;
								osPt.X += nextCommInfo.bwby.Width;
								i++;
							}
							i--;
						}
						else if(addup == remainLen)
						{
							while(i<j)
							{
								nextCommInfo = (LabelItem)al[i];
								nextCommInfo.bwbw.Location = osPt;
								nextCommInfo.bwbw.Size = nextCommInfo.bwby;
								if(maxAscent < nextCommInfo.bwby.Height)
									maxAscent = nextCommInfo.bwby.Height;
								osPt.X += nextCommInfo.bwby.Width;
								i++;
							}
							i--;
						}
						else if(osPt.X == bounds.X)	//not enough room for the characters
						{
							// The run is too long even though the pen is at the row start. Items
							// are placed one by one; the first one that overflows while still at
							// the row start is split at the full bounds width and its remainder
							// goes to the next row. Otherwise the row ends, and the loop resumes
							// at the overflowing item.
							while(i<j)
							{
								nextCommInfo = (LabelItem)al[i];
								remainLen -= nextCommInfo.bwby.Width;
								if(remainLen < 0)//place on the next line
								{
									if(osPt.X == bounds.X)	//does not fit a new line, break the word
									{
										//Breakdown string
										string[] fAndB = BreakString(nextCommInfo.bwcc(),bounds.Width,nextCommInfo.bwcd());

										LabelItem fNewCommInfo = new LabelItem(fAndB[0],nextCommInfo.bwcd(),nextCommInfo.bwce(),(LabelAlignment)2);
										fNewCommInfo.bwbw = new RectangleF(osPt, new SizeF(remainLen, nextCommInfo.bwby.Height));
										fNewCommInfo.bwby = fNewCommInfo.bwbw.Size;
										al.Insert(i, fNewCommInfo);

										nextCommInfo.bwcc(fAndB[1]);
										nextCommInfo.bwby = ExportHelper.MeasureTextSize(canvas,antiAlias, nextCommInfo.bwcc(),nextCommInfo.bwcd());

										if(maxAscent < nextCommInfo.bwby.Height)
											maxAscent = nextCommInfo.bwby.Height;

										osPt.X = bounds.X;
										osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
										maxAscent = float.MinValue;

									}
									else
									{
										osPt.X = bounds.X;
										osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
										maxAscent = float.MinValue;
										break;
									}
								}

								nextCommInfo.bwbw.Location = osPt;
								nextCommInfo.bwbw.Size = nextCommInfo.bwby;
								if(maxAscent < nextCommInfo.bwby.Height)
									maxAscent = nextCommInfo.bwby.Height;
								osPt.X += nextCommInfo.bwby.Width;
								i++;
							}
							i--;
						}
						else
						{
							// The run does not fit in a partly filled row, so a new row is
							// started. Stepping i back makes the loop visit the same item again
							// with the pen at the row start.
							osPt.X = bounds.X;
							osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
							maxAscent = float.MinValue;
							i--;
						}
					}
					else	//word longer than the rest of the line
					{
						// A single word wider than the space left moves to a new row, and its
						// height starts that row's maxAscent.
						osPt.X = bounds.X;
						osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
						maxAscent = cav.bwby.Height;
						remainLen = bounds.Right - osPt.X;
						if(cav.bwby.Width < remainLen)
						{
							cav.bwbw.Location = osPt;
							cav.bwbw.Size = cav.bwby;
							// When the list holds only a matched item followed by this word, the
							// word is placed against the right edge at the top of the bounds. For
							// example, width 100 and a word of 30 gives X = bounds.X + 70.
							if(preCommInfo.bwbx == (LabelAlignment)1 && al.Count == 2 && cav.bwbx != (LabelAlignment)1)
							{
								cav.bwbw.X = osPt.X + remainLen - cav.bwby.Width;
								cav.bwbw.Y = bounds.Y;
							}

							osPt.X += cav.bwby.Width;
						}
						else if(cav.bwby.Width == remainLen)
						{
							cav.bwbw.Location = osPt;
							cav.bwbw.Size = cav.bwby;
							osPt.X = bounds.X;
							osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
							maxAscent = float.MinValue;
						}
						else
						{
							// Words wider than a whole row are not broken here; they keep their
							// full width and may extend past the right edge.
							cav.bwbw.Location = osPt;
							cav.bwbw.Size = cav.bwby;
							osPt.X = bounds.X;
							osPt.Y += maxAscent == float.MinValue ? lineHeight : maxAscent;
							maxAscent = float.MinValue;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Checks whether the string starts with a CJK ideograph.
	/// </summary>
	/// <returns></returns>
	private bool IsCjkCharacter(string s)
	{
		// Only the first character is tested, so a mixed string counts as CJK when it starts with
		// an ideograph.
		if(s == string.Empty)
			return false;

		// Only the range from 0x4E00 up to, but not including, 0x9FA5 counts.
		if(s[0] >= (char)0x4e00 && s[0] < (char)0x9fa5)
			return true;

		return false;
	}

	/// <summary>
	/// ParseCenter(Horizontal)
	/// </summary>
	/// <param name="al"></param>
	/// <param name="bCenter"></param>
	private void AlignCenterHorizontally(ArrayList al,bool bCenter)
	{
		//calculate the longest row width
		float maxLen = float.MaxValue;
		// Scans from the end backward, starting a new row whenever Y decreases, and keeps the
		// widest row in maxLen2. Matched items met before any text in a row are left out of its
		// width.
		float tmpLen = 0, maxLen2 = 0;
		for(int i=al.Count-1;i>-1;i--)
		{
			LabelItem cav = (LabelItem)al[i];
			if(cav.bwbx != (LabelAlignment)0)
			{
				if(tmpLen != 0 || cav.bwbx != (LabelAlignment)1)
				{
					if(cav.bwbw.Y < maxLen)
					{
						if(tmpLen > maxLen2)
							maxLen2 = tmpLen;
						tmpLen = 0;

						if(cav.bwbx == (LabelAlignment)1)
						{
							maxLen = cav.bwbw.Y;
							continue;
						}
					}
					tmpLen += cav.bwbw.Size.Width;
					maxLen = cav.bwbw.Y;
				}
			}
		}
		if(tmpLen > maxLen2)
			maxLen2 = tmpLen;

		//adjust the coordinates
		float shift = (bounds.Width - maxLen2)/2;
		for(int i=0;i<al.Count;i++)
		{
			LabelItem cav = (LabelItem)al[i];
			if(cav.bwbx != (LabelAlignment)0)
			{
				cav.bwbw.X += shift;
			}
		}
	}

	/// <summary>
	/// Aligns each row to the center or to the right.
	/// </summary>
	/// <param name="al"></param>
	/// <param name="bCenter"></param>
	private void AlignRows(ArrayList al, bool bCenter)
	{
		// Rows are detected by an increase in Y. When a row ends, its trailing matched items are
		// taken out of its width, and every item in it, breaks included, is shifted. For example,
		// width 100 and row 70 give a shift of 15 when centered and 30 when right-aligned.
		float curRowWidth = 0f;//sum of all item's width
		int lastRow = 0;
		float y_line = float.MaxValue;//the y coordinate of the item
		//calculate the width of each row
		for(int i=0;i<al.Count;i++)
		{
			LabelItem vCommInfo = (LabelItem)al[i];
			if(vCommInfo.bwbx!= (LabelAlignment)0)
			{
				//enter the next row
				if(vCommInfo.bwbw.Y>y_line)
				{
					//trailing special characters do not count
					for(int j=i-1;j>lastRow;j--)
					{
						LabelItem vCommInfo2 = (LabelItem)al[j];
						if (vCommInfo2.bwbx == (LabelAlignment)2)
							break;
						if (vCommInfo2.bwbx == (LabelAlignment)1)
							curRowWidth -= vCommInfo2.bwby.Width;
					}
					float y1 = 0;

					if(bCenter)
						y1 = (bounds.Width - curRowWidth)/2;
					else
						y1 = bounds.Width - curRowWidth;

					for(int j=lastRow;j<i;j++)
					{
						((LabelItem)al[j]).bwbw.X += y1;
					}

					curRowWidth = 0;
					lastRow = i;
				}

				// Break items are skipped here, so they add no width to a row.
				curRowWidth += vCommInfo.bwby.Width;
				y_line = vCommInfo.bwbw.Y;
			}
		}

		//adjust the last row
		for(int j=al.Count - 1;j>lastRow;j--)
		{
			LabelItem vCommInfo2 = (LabelItem)al[j];
			if (vCommInfo2.bwbx == (LabelAlignment)2)
				break;
			if (vCommInfo2.bwbx == (LabelAlignment)1)
				curRowWidth -= vCommInfo2.bwby.Width;
		}
		float f1 = 0;
		if(bCenter)
			f1 = (bounds.Width - curRowWidth)/2;
		else
			f1 = bounds.Width - curRowWidth;

		for(int j=lastRow;j<al.Count;j++)
		{
			((LabelItem)al[j]).bwbw.X += f1;
		}
	}

	/// <summary>
	/// adjust the baselines of the items in a row.
	/// </summary>
	private void AdjustBaselines(ArrayList al)
	{

		// For each row of text items with differing heights, the tallest item's font ascent,
		// descent and extra spacing are derived from font height times the family's cell metrics
		// over the em height. Shorter items are then moved down by (maxAscent - ownAscent -
		// maxSpacing) times heightScale. For example, 18 - 12 - 2 at scale 1 moves an item down 4.
		Font newCurrFont,tempFont;
		float newCurrAscent;
		// Items within 1 unit of the tallest height are treated as the same height and are not
		// moved.
		float deltaY = 1;
		float minHeight = System.Single.MaxValue;
		float maxHeight = System.Single.MinValue;
		float nowFontTop=System.Single.MaxValue;
		//1 get the max and min height.
		LabelItem tempCTI=null;

		int iPreFontStart=0;//the start of the current row
		for (int i=0;i<al.Count;i++)
		{

			LabelItem cti=(LabelItem)al[i];
			if (cti.bwbx==(LabelAlignment)2)
			{
				if(cti.bwbw.Y >nowFontTop  )
				{
					if (minHeight!=maxHeight) //move to the max line ascent
					{
						tempFont = tempCTI.bwcd();
						float maxAscent = GetFontHeight(tempFont) * tempFont.FontFamily.GetCellAscent(tempFont.Style) / tempFont.FontFamily.GetEmHeight(tempFont.Style);
						float maxDescent = GetFontHeight(tempFont) * tempFont.FontFamily.GetCellDescent(tempFont.Style) / tempFont.FontFamily.GetEmHeight(tempFont.Style);
						float maxSpacing = GetFontHeight(tempFont) * tempFont.FontFamily.GetLineSpacing(tempFont.Style) / tempFont.FontFamily.GetEmHeight(tempFont.Style) - maxAscent - maxDescent;

						for (int j=iPreFontStart;j<i;j++)
						{
							LabelItem tempCTI1=(LabelItem)al[j];
							if (tempCTI1.bwbx==(LabelAlignment)2)
							{
								if (tempCTI1.bwbw.Height+deltaY<maxHeight)
								{
									newCurrFont=tempCTI1.bwcd();
									newCurrAscent=GetFontHeight(newCurrFont)*newCurrFont.FontFamily.GetCellAscent(newCurrFont.Style)/newCurrFont.FontFamily.GetEmHeight(newCurrFont.Style);
									tempCTI1.bwbw.Y+=(maxAscent-newCurrAscent-maxSpacing)*heightScale;

								}
							}
						}
					}
					// A higher Y opens the next row, which resets the height range.
					iPreFontStart=i;

					minHeight=Single.MaxValue;
					maxHeight=Single.MinValue;
				}
				nowFontTop=cti.bwbw.Y;
				if (cti.bwby.Height<minHeight)
				{
					minHeight=cti.bwby.Height;
				}
				if (cti.bwby.Height>maxHeight)
				{
					maxHeight=cti.bwby.Height;
					tempCTI=cti;
				}
			}
		}
		//adjust the last row
		if (minHeight!=maxHeight && minHeight != float.MaxValue && maxHeight != float.MinValue  && tempCTI != null)
		{
			// The last row has no following row to trigger it, so it is handled after the loop.
			// The guards skip this when no text item was seen.
			tempFont = tempCTI.bwcd();
			float maxAscent = GetFontHeight(tempFont) * tempFont.FontFamily.GetCellAscent(tempFont.Style) / tempFont.FontFamily.GetEmHeight(tempFont.Style);
			float maxDescent = GetFontHeight(tempFont) * tempFont.FontFamily.GetCellDescent(tempFont.Style) / tempFont.FontFamily.GetEmHeight(tempFont.Style);
			float maxSpacing = GetFontHeight(tempFont) * tempFont.FontFamily.GetLineSpacing(tempFont.Style) / tempFont.FontFamily.GetEmHeight(tempFont.Style) - maxAscent - maxDescent;

			for (int j=iPreFontStart;j<al.Count;j++)
			{
				LabelItem curInfo0=(LabelItem)al[j];
				if (curInfo0.bwbx==(LabelAlignment)2)
				{
					if (curInfo0.bwbw.Height+deltaY<maxHeight)
					{
						newCurrFont=curInfo0.bwcd();
						newCurrAscent=GetFontHeight(newCurrFont)*newCurrFont.FontFamily.GetCellAscent(newCurrFont.Style)/newCurrFont.FontFamily.GetEmHeight(newCurrFont.Style);
						curInfo0.bwbw.Y+=(maxAscent-newCurrAscent-maxSpacing)*heightScale;

					}
				}
			}

		}
	}

	/// <summary>
	/// ParseBottom(verticals).
	/// </summary>
	/// <param name="al"></param>
	private void AlignVertically(ArrayList al,bool bCenter)
	{
		// Sums the row heights by scanning backward. Each row counts its tallest text item, or
		// lineHeight if it has none. A break at the very end of the list adds nothing, and a drop
		// in Y between text items marks a wrapped row.
		float curRowHeight=0.0f;
		//record the maximum row height
		float maxrow_height =float.MinValue ;
		LabelItem cti;
		int i,j;
		float lastYValue = float.MinValue;
		int istart = 0;
		int iend = al.Count -1;
		if(bCenter)
		{
			// When centering, the scan starts at the last text item, so trailing breaks do not
			// count toward the height.
			for (i=al.Count-1;i>istart;i--)
			{
				if (((LabelItem)al[i]).bwbx==(LabelAlignment)2)
				{
					iend=i;
					break;
				}
			}
		}
		for(j=iend;j>=istart;j--)
		{
			cti=(LabelItem)al[j];
			if (cti.bwbx== (LabelAlignment)0)
			{
				if (j<al.Count-1)
				{
					if (maxrow_height == float.MinValue)
					{
						curRowHeight += lineHeight;
					}
					else
					{
						curRowHeight += maxrow_height;
					}
				}
				maxrow_height = float.MinValue;
				lastYValue = float.MinValue;
			}
			else if (cti.bwbx == (LabelAlignment)2)
			{
				if (cti.bwbw.Y < lastYValue)
				{
					curRowHeight +=maxrow_height;
					maxrow_height=float.MinValue;
				}
				lastYValue = cti.bwbw.Y;
				if (cti.bwby.Height > maxrow_height)
					maxrow_height=cti.bwby.Height;
			}
		}

		if (maxrow_height == float.MinValue)
		{
			curRowHeight+=lineHeight;
		}
		else
		{
			curRowHeight+=maxrow_height;
		}

		float curDeltaY;

		// For example, height 100 with rows of 20 and 30 gives an offset of 25 when centered and
		// 50 when bottom-aligned. Only text items are moved, since only they are drawn.
		if(bCenter)
			curDeltaY = (bounds.Height-curRowHeight)/2;
		else
			curDeltaY = bounds.Height - curRowHeight;


		for (i=al.Count-1;i>=0;i--)
		{
			cti=(LabelItem)al[i];
			if (cti.bwbx==(LabelAlignment)2)
			{
				cti.bwbw.Y+=curDeltaY;
			}
		}
	}

	/// <summary>
	/// Measure the currFont height.
	/// </summary>
	private float GetFontHeight(Font a)
	{
		// The height is read from the canvas's lpo() result and rounded up, so Render must have
		// set canvas first.
		return CanvasPainter.CeilToInt((double)canvas.lpo().GetHeight(a));
	}


}
