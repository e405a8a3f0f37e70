/*
 * Fits axis labels to the space they have and builds the tick values for a numeric axis.
 * FitAxisLabels measures the longest label and turns it into a per-label extent for the axis
 * direction and the current angle read from cbvi(). Depending on aayj() and aayk(), it then tilts
 * labels from 0 to 45 to 90 degrees and coarsens the interval in day, month or year tiers until
 * the label count times that extent fits; results go back through aawx, aawv, aawz and cbvj.
 * ComputeAxisScale runs ResolveScaleBounds, then GenerateTickValues to fill numRange, then
 * MeasureLabelExtent2, widening the step while labels overflow, before writing the end ticks and
 * the step back to the axis. CountLabelsPerUnit needs the aaxw()/aaya() bounds already set.
 */
using System;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;

internal partial struct AxisLabelLayout
{
	#region 修改数量坐标轴的功能，最大最小值等

	/// <summary>
	/// 根据可用空间调整日期坐标轴的标签间隔与旋转角度
	/// </summary>
	/// <param name="canvas"></param>
	/// <param name="axis"></param>
	/// <param name="bounds"></param>
	/// <param name="category"></param>
	/// <param name="bVertical"></param>
	/// <param name="keepRotation"></param>
	private static void FitAxisLabels( Canvas canvas , ValueAxis axis , Rectangle bounds , ChartType2 category , bool bVertical , bool keepRotation )
	{
		// Picks the label items and groups from chart.addj(), choosing one pair of lists when
		// aaxf() is 0 and the other pair otherwise; the later steps read only these two locals.
		ChartArea chart = axis.bxru();
		float gap = 0f;
		ArrayList items;
		ArrayList[] groups;
		if ( ( int ) axis.aaxf() == 0 )
		{
			items = chart.addj().aeyn();
			groups = chart.addj().aeyp();
		}
		else
		{
			items = chart.addj().aeyo();
			groups = chart.addj().aeyr();
		}
		// Item captions are measured when cbvg() is set and items exist, or when groups are
		// present and items exist. With no items, the axis value from aaxw() is formatted instead.
		bool useItems = false;
		if ( axis.aayc().cbvg() )
		{
			if ( items.Count > 0 )
				useItems = true;
		}
		if ( groups != null && groups.Length != 0 && items.Count > 0 )
			useItems = true;

		string longest = string.Empty;
		if ( !useItems )
		{
			longest = AxisGridPainter.FormatCellText( axis , axis.aaxw() );
			// For cultures accepted by CultureHelper.qit, and when the axis format matches a
			// pooled string, the sample text is swapped for another pooled string, so the
			// measurement uses that text rather than the formatted value.
			if ( CultureHelper.qit( chart.adex().brym().LCID ) && axis.bxrz().cbvf() == StringPool.Lookup( -187825200 ) )
				longest = StringPool.Lookup( -188083698 );
		}
		else
		{
			// The longest caption is chosen by character count, not by measured width, so a
			// shorter string in a wider font can still be the one that is drawn wider.
			for ( int i = 0 ; i < items.Count ; i++ )
			{
				DataPoint point = ( DataPoint ) items[i];
				string format = point.GetCaption();
				bool flag = point.GetVisible();
				string text = CellRenderer3.FormatValue( chart.adex() , point.GetValue() , format , flag , chart.aded() );
				if ( text.Length > longest.Length )
					longest = text;
			}
		}

		SizeF available = new SizeF( bounds.Width , bounds.Height );
		bool autoRotate = axis.bxrz().cbvp();
		// The sample is measured at angle 0. Each rotated extent below is derived from this single
		// upright size and is not measured again.
		Size textSize = TextLayoutHelper.MeasureRotatedTextSizeF( chart.rnj() , longest , 0 , axis.bxrz().GetFont() , available , TextAlignment2.Center , TextAlignment2.Center , chart.rno() );
		float length;
		float labelSize;
		// labelSize is the room one label takes along the axis: its height on a vertical axis, and
		// on a horizontal axis its width, height or slanted projection, depending on the angle.
		if ( bVertical )
		{
			length = bounds.Height;
			labelSize = textSize.Height;
		}
		else
		{
			length = bounds.Width;
			if ( autoRotate )
				labelSize = textSize.Width;
			else if ( axis.bxrz().cbvi() == 0 )
				labelSize = textSize.Width;
			else if ( axis.bxrz().cbvi() == 90 || axis.bxrz().cbvi() == -90 )
			{
				labelSize = textSize.Height;
				gap = 0f;
			}
			else
			{
				// For other angles, the width is projected with the cosine and clamped between the
				// text height and 10% of chart.adcq().akvz(), then divided by the tangent. Example
				// at 45 degrees with width 100, height 20 and akvz 1000: 100·cos45 is about 70.7,
				// which stays within [20, 100], and 70.7/tan45 gives a labelSize of 70.7.
				double angle = Math.Abs( axis.bxrz().cbvi() ) * Math.PI / 180d;
				float projected = ( float ) ( textSize.Width * Math.Cos( angle ) );
				projected = Math.Max( ( float ) textSize.Height , Math.Min( projected , chart.adcq().akvz() * 0.1f ) );
				labelSize = ( float ) ( projected / Math.Tan( angle ) );
			}
		}

		// The bounds are truncated to int before counting. count is the number of labels at one
		// label per aaxg() unit, and initialCount keeps it so the 45-degree retry can start again
		// from the full count.
		int maxValue = ( int ) axis.aaxw();
		int minValue = ( int ) axis.aaya();
		int count = CountLabelsPerUnit( axis , axis.aaxg() );
		int initialCount = count;

		// When both aayj() and aayk() are set, the loop tries to fit as is, then tilts labels,
		// then switches to months. Each pass either returns or changes the angle or the unit.
		if ( axis.aayj() && axis.aayk() )
		{
			int interval = 1;
			int unitChanges = 0;
			bool retried = false;
			while ( true )
			{
				// When the labels fit, the interval is applied. It is skipped only right after the
				// switch to months, because that switch has already written the interval and unit.
				if ( count * ( labelSize + gap ) < length )
				{
					if ( !retried )
						ApplyLabelInterval( axis , interval );
					return;
				}
				retried = false;
				// Without auto-rotation, or with the rotation pinned by keepRotation, the fitting
				// stops and the interval is computed after the loop.
				if ( !autoRotate || keepRotation )
					break;
				if ( axis.bxrz().cbvi() != 0 )
				{
					// Already at 45 degrees, perLine45 is the rounded number of labels per line
					// and needed45 is ceil(count / perLine45). Example: length 700 and labelSize
					// 70 give 10 per line; 200 day labels give needed45 = 20.
					if ( axis.bxrz().cbvi() == 45 )
					{
						if ( length > 0f )
						{
							int perLine45 = Math.Max( 1 , ( int ) ( length / ( labelSize + gap ) + 0.5 ) );
							int needed45 = count % perLine45 == 0 ? count / perLine45 : count / perLine45 + 1;
							// For day units needing more than 14 per line, upright text is tried:
							// with height 20, 700/20 rounds to 35 per line, and 200 labels need 6.
							// The switch to 90 degrees happens only if needed45 is under 42 and
							// the upright need exceeds 17.
							if ( axis.aaxg() == DateUnit.Days && needed45 > 14 )
							{
								perLine45 = Math.Max( 1 , ( int ) ( length / ( textSize.Height + gap ) + 0.5 ) );
								int neededUpright = count % perLine45 == 0 ? count / perLine45 : count / perLine45 + 1;
								if ( needed45 < 42 && neededUpright > 17 )
								{
									axis.bxrz().cbvj( 90 );
									labelSize = textSize.Height;
								}
							}
							else
							{
								axis.bxrz().cbvj( 90 );
								labelSize = textSize.Height;
								gap = 0f;
							}
						}
					}
					else if ( axis.bxrz().cbvi() == 90 )
					{
						// At 90 degrees, a need of 3 to 5 moves the axis to single-month steps and
						// returns the labels to angle 0; either way the loop then ends.
						int perLine90 = Math.Max( 1 , ( int ) ( length / ( labelSize + gap ) + 0.5 ) );
						int needed90 = count % perLine90 == 0 ? count / perLine90 : count / perLine90 + 1;
						if ( needed90 < 6 && needed90 > 2 )
						{
							axis.aawx( 1d );
							axis.aawz( 1d );
							axis.aawv( DateUnit.Months );
							axis.aawx( DateUnit.Months );
							axis.bxrz().cbvj( 0 );
							labelSize = textSize.Width;
						}
					}
					break;
				}
				// Reached only when the angle is still 0. Labels are set to 45 degrees with the
				// same clamped projection as above, and labelSize is kept at least the text
				// height.
				axis.bxrz().cbvj( 45 );
				gap = 0f;
				double radians = AngleConversion.ToRadians( 45d );
				float rotatedWidth = ( float ) ( textSize.Width * Math.Cos( radians ) );
				rotatedWidth = Math.Max( ( float ) textSize.Height , Math.Min( rotatedWidth , chart.adcq().akvz() * 0.1f ) );
				labelSize = ( float ) ( rotatedWidth / Math.Tan( radians ) );
				labelSize = Math.Max( labelSize , textSize.Height );
				count = initialCount;
				// Only on day units, and only on the first unit change, the needed step becomes
				// the interval. More than 7 switches to months at angle 0 and marks retried, so
				// the next fitting check does not apply the interval a second time.
				if ( axis.aaxg() == DateUnit.Days )
				{
					if ( unitChanges == 0 )
					{
						int perLineRotated = Math.Max( 1 , ( int ) ( length / ( labelSize + gap ) + 0.5 ) );
						int needed = count % perLineRotated == 0 ? count / perLineRotated : count / perLineRotated + 1;
						interval = needed;
						if ( needed > 7 )
						{
							axis.aawx( 1d );
							axis.aawz( 1d );
							axis.aawv( DateUnit.Months );
							axis.aawx( DateUnit.Months );
							axis.bxrz().cbvj( 0 );
							retried = true;
							labelSize = textSize.Width;
							unitChanges++;
							count = CountLabelsPerUnit( axis , DateUnit.Months );
						}
						else
						{
							DateUnit unit = ResolveLabelUnit( axis , needed );
							if ( unit != axis.aaxg() )
							{
								axis.bxrz().cbvj( 0 );
								labelSize = textSize.Width;
								count = CountLabelsPerUnit( axis , unit );
								unitChanges++;
							}
						}
					}
				}
			}
			// After the loop breaks, perLine is rounded. A zero perLine, which happens when length
			// is under half a label, gives a single major step rather than a division by zero.
			int perLine = ( int ) ( length / ( labelSize + gap ) + 0.5 );
			int majorCount;
			if ( perLine == 0 )
				majorCount = 1;
			else
				majorCount = count % perLine == 0 ? count / perLine : count / perLine + 1;
			ApplyLabelInterval( axis , majorCount );
			return;
		}

		if ( axis.aayj() && !axis.aayk() )
		{
			// With only aayj() set, the count comes from the whole-unit difference in aaxz() units
			// divided by aaxy(), rounded up. One is added for an end label when aaxb() or
			// chart.addc() is set; otherwise the count is at least 1 and one label's extent is
			// taken off the length.
			int steps = ExportHelper.CeilingToInt( ( float ) ( AxisGridPainter.DiffUnitsWhole( axis.aaxz() , maxValue , minValue , chart.aded() ) / axis.aaxy() ) );
			if ( axis.aaxb() || chart.addc() )
				count = steps + 1;
			else
			{
				count = steps;
				if ( count == 0 )
					count = 1;
				length -= labelSize;
			}
			while ( true )
			{
				if ( count * ( labelSize + gap ) < length )
				{
					// Once the labels fit, the count is recounted per aaxg() unit and fitCount is
					// truncated. Day tiers then map the need to a step: ≤2 stays as is, 3–7
					// becomes 7, 8–14 becomes 14, 15–30 becomes one month, and 31–360 becomes
					// ceil(need/30) months, so 45 gives 2.
					count = CountLabelsPerUnit( axis , axis.aaxg() );
					int fitCount = ( int ) ( length / ( labelSize + gap ) );
					int needed = count % fitCount == 0 ? count / fitCount : count / fitCount + 1;
					if ( axis.aaxg() == DateUnit.Days )
					{
						if ( needed <= 2 )
						{
							axis.aawx( needed );
							axis.aawv( axis.aaxg() );
						}
						else if ( needed > 2 && needed <= 7 )
						{
							axis.aawx( 7 );
							axis.aawv( axis.aaxg() );
						}
						else if ( needed > 7 && needed <= 14 )
						{
							axis.aawx( 14 );
							axis.aawv( axis.aaxg() );
						}
						else if ( needed > 14 && needed <= 30 )
						{
							axis.aawx( 1 );
							axis.aawv( DateUnit.Months );
						}
						else if ( needed > 30 && needed <= 360 )
						{
							axis.aawx( needed % 30 == 0 ? needed / 30 : needed / 30 + 1 );
							axis.aawv( DateUnit.Months );
						}
						else
						{
							// Beyond 360 days, SplitNiceStep gives a rough step in years, and
							// nAddition is how far it exceeds the rounded-up year count. Above 1
							// the year count is used; above 0.3 the midpoint is truncated.
							// Example: 4 years with a step of 6 gives 0.5, so 4 + (int)1 = 5.
							double nResult = 0.0;
							double dAddition = 0.0;
							SplitNiceStep( needed / 30 , out nResult , out dAddition );
							double nYearCount = needed % 360 == 0 ? needed / 360 : needed / 360 + 1;
							double nAddition = ( nResult - nYearCount ) / ( nYearCount );
							if ( nAddition > 1 )
								nResult = nYearCount;
							else if ( nAddition > 0.3 )
								nResult = ( nYearCount + ( int ) ( ( nResult - nYearCount ) / 2 ) );
							axis.aawx( nResult );
							axis.aawv( DateUnit.Years );
						}
					}
					else if ( axis.aaxg() == DateUnit.Months )
					{
						if ( needed < 12 )
						{
							axis.aawx( needed );
							axis.aawv( DateUnit.Months );
						}
						else
						{
							double nResult = 0.0;
							double dAddition = 0.0;
							SplitNiceStep( ( double ) needed , out nResult , out dAddition );
							double nYearCount = needed % 12 == 0 ? needed / 12 : needed / 12 + 1;
							double nAddition = ( nResult - nYearCount ) / ( nYearCount );
							if ( nAddition > 1 )
								nResult = nYearCount;
							else if ( nAddition > 0.3 )
								nResult = ( nYearCount + ( int ) ( ( nResult - nYearCount ) / 2 ) );
							axis.aawx( nResult );
							axis.aawv( DateUnit.Years );
						}
					}
					else
					{
						double nResult = 0.0;
						double dAddition = 0.0;
						SplitNiceStep( ( double ) ( needed * 12 ) , out nResult , out dAddition );
						double nYearCount = needed;
						double nAddition = ( nResult - nYearCount ) / ( nYearCount );
						if ( nAddition > 1 )
							nResult = nYearCount;
						else if ( nAddition > 0.3 )
							nResult = ( nYearCount + ( int ) ( ( nResult - nYearCount ) / 2 ) );
						axis.aawx( nResult );
						axis.aawv( DateUnit.Years );
					}
					return;
				}
				// While the labels do not fit, the loop tilts from 0 to 45. Once already tilted,
				// 45 moves to 90 and the loop stops; any other nonzero angle stops it as is.
				if ( !autoRotate || keepRotation )
					break;
				if ( axis.bxrz().cbvi() != 0 )
				{
					if ( axis.bxrz().cbvi() == 45 )
					{
						axis.bxrz().cbvj( 90 );
						labelSize = textSize.Height;
					}
					break;
				}
				axis.bxrz().cbvj( 45 );
				gap = 0f;
				double slope = Math.Abs( axis.bxrz().cbvi() ) * Math.PI / 180d;
				float slanted = ( float ) ( textSize.Width * Math.Cos( slope ) );
				slanted = Math.Max( ( float ) textSize.Height , Math.Min( slanted , chart.adcq().akvz() * 0.1f ) );
				labelSize = ( float ) ( slanted / Math.Tan( slope ) );
			}
			// After auto-rotation to a positive angle, the extent is doubled before perLine is
			// computed, which yields a coarser step than the slanted width alone would give.
			if ( autoRotate && !keepRotation && axis.bxrz().cbvi() > 0 )
				labelSize *= 2f;
			int perLine = Math.Max( 1 , ( int ) ( length / ( labelSize + gap ) ) );
			// perLine is truncated, not rounded, and is kept at one or more on this path.
			int majorCount = count % perLine == 0 ? count / perLine : count / perLine + 1;
			// For day units, the first three tiers defer to the axis's own aaxz() unit and aaxy()
			// count whenever aaxz() ranks above aaxg() in the DateUnit enum. Otherwise, when
			// aaxu() is below aaxy(), aaxy() replaces the computed count.
			if ( axis.aaxg() == DateUnit.Days )
			{
				if ( majorCount <= 2 )
				{
					if ( axis.aaxz() > axis.aaxg() )
					{
						axis.aawv( axis.aaxz() );
						axis.aawx( axis.aaxy() );
						return;
					}
					axis.aawv( axis.aaxg() );
					axis.aawx( majorCount );
					if ( axis.aaxu() < axis.aaxy() )
						axis.aawx( axis.aaxy() );
				}
				else if ( majorCount > 2 && majorCount <= 7 )
				{
					if ( axis.aaxz() > axis.aaxg() )
					{
						axis.aawv( axis.aaxz() );
						axis.aawx( axis.aaxy() );
						return;
					}
					axis.aawv( axis.aaxg() );
					axis.aawx( 7 );
					if ( axis.aaxu() < axis.aaxy() )
						axis.aawx( axis.aaxy() );
				}
				else if ( majorCount > 7 && majorCount <= 14 )
				{
					if ( axis.aaxz() > axis.aaxg() )
					{
						axis.aawv( axis.aaxz() );
						axis.aawx( axis.aaxy() );
						return;
					}
					axis.aawv( axis.aaxg() );
					axis.aawx( 14 );
					if ( axis.aaxu() < axis.aaxy() )
						axis.aawx( axis.aaxy() );
				}
				else if ( majorCount > 14 && majorCount <= 30 )
				{
					// From the month tiers upward, only a Years aaxz() overrides. The aaxy() floor
					// applies only when aaxz() matches the unit being written.
					if ( axis.aaxz() == DateUnit.Years )
					{
						axis.aawv( axis.aaxz() );
						axis.aawx( axis.aaxy() );
						return;
					}
					axis.aawv( DateUnit.Months );
					axis.aawx( 1 );
					if ( axis.aaxu() < axis.aaxy() && axis.aaxz() == DateUnit.Months )
						axis.aawx( axis.aaxy() );
				}
				else if ( majorCount > 30 && majorCount <= 360 )
				{
					if ( axis.aaxz() == DateUnit.Years )
					{
						axis.aawv( axis.aaxz() );
						axis.aawx( axis.aaxy() );
						return;
					}
					axis.aawv( DateUnit.Months );
					axis.aawx( majorCount % 30 == 0 ? majorCount / 30 : majorCount / 30 + 1 );
					if ( axis.aaxu() < axis.aaxy() && axis.aaxz() == DateUnit.Months )
						axis.aawx( axis.aaxy() );
				}
				else
				{
					axis.aawx( majorCount % 360 == 0 ? majorCount / 360 : majorCount / 360 + 1 );
					axis.aawv( DateUnit.Years );
					if ( axis.aaxu() < axis.aaxy() && axis.aaxz() == DateUnit.Years )
						axis.aawx( axis.aaxy() );
				}
			}
			else if ( axis.aaxg() == DateUnit.Months )
			{
				// For month units, a need under 12 keeps months; if aaxz() is Years, the aaxy()
				// count is written in years instead. A need of 12 or more is turned into
				// ceil(need/12) years, so 30 becomes 3.
				if ( majorCount < 12 )
				{
					if ( axis.aaxz() == DateUnit.Months )
					{
						if ( axis.aaxy() <= majorCount )
							axis.aawx( majorCount );
						else
							axis.aawx( axis.aaxy() );
						axis.aawv( DateUnit.Months );
					}
					else
					{
						axis.aawx( axis.aaxy() );
						axis.aawv( DateUnit.Years );
					}
				}
				else
				{
					majorCount = majorCount % 12 == 0 ? majorCount / 12 : majorCount / 12 + 1;
					if ( axis.aaxz() == DateUnit.Months || axis.aaxy() <= majorCount )
						axis.aawx( majorCount );
					else
						axis.aawx( axis.aaxy() );
					axis.aawv( DateUnit.Years );
				}
			}
			else
			{
				// For other units, the step in years is the larger of majorCount and aaxy().
				if ( axis.aaxy() <= majorCount )
					axis.aawx( majorCount );
				else
					axis.aawx( axis.aaxy() );
				axis.aawv( DateUnit.Years );
			}
		}
		else if ( !axis.aayj() && axis.aayk() )
		{
			// With only aayk() set, the second value is half of aaxu(), but at least 1, and the
			// first is taken from aaxv(). Rotation is then attempted only if auto-rotation is
			// allowed.
			axis.aawz( ( int ) ( axis.aaxu() / 2 ) == 0 ? 1 : ( int ) ( axis.aaxu() / 2 ) );
			axis.aawx( axis.aaxv() );
			if ( autoRotate && !keepRotation )
			{
				int steps = ExportHelper.CeilingToInt( ( float ) ( AxisGridPainter.DiffUnitsWhole( axis.aaxv() , maxValue , minValue , chart.aded() ) / axis.aaxu() ) );
				if ( axis.aaxb() || chart.addc() )
					count = steps + 1;
				else
				{
					count = steps;
					if ( count == 0 )
						count = 1;
				}
				// Each pass that does not fit tilts from 0 to 45, with the extent taken as height
				// / sin(angle); a height of 20 gives about 28.3. Already at 45 moves to 90, and
				// any nonzero angle returns.
				while ( count * ( labelSize + gap ) > length )
				{
					if ( axis.bxrz().cbvi() == 0 )
					{
						axis.bxrz().cbvj( 45 );
						labelSize = ( float ) ( textSize.Height / Math.Sin( Math.Abs( axis.bxrz().cbvi() ) * Math.PI / 180d ) );
					}
					else
					{
						if ( axis.bxrz().cbvi() == 45 )
							axis.bxrz().cbvj( 90 );
						return;
					}
				}
			}
		}
		else if ( autoRotate && !keepRotation )
		{
			// With neither flag set, the count comes from aaxv() units divided by aaxu(), and
			// tilting uses the clamped width projection instead of the sine rule above.
			int steps = ExportHelper.CeilingToInt( ( float ) ( AxisGridPainter.DiffUnitsWhole( axis.aaxv() , maxValue , minValue , chart.aded() ) / axis.aaxu() ) );
			if ( axis.aaxb() || chart.addc() )
				count = steps + 1;
			else
			{
				count = steps;
				if ( count == 0 )
					count = 1;
			}
			while ( count * ( labelSize + gap ) > length )
			{
				if ( axis.bxrz().cbvi() == 0 )
				{
					axis.bxrz().cbvj( 45 );
					gap = 0f;
					double tilt = Math.Abs( axis.bxrz().cbvi() ) * Math.PI / 180d;
					float tilted = ( float ) ( textSize.Width * Math.Cos( tilt ) );
					tilted = Math.Max( ( float ) textSize.Height , Math.Min( tilted , chart.adcq().akvz() * 0.1f ) );
					labelSize = ( float ) ( tilted / Math.Tan( tilt ) );
				}
				else
				{
					if ( axis.bxrz().cbvi() == 45 )
					{
						axis.bxrz().cbvj( 90 );
						gap = 0f;
					}
					return;
				}
			}
		}
	}

	/// <summary>
	/// 计算坐标细节,前提是必须已经算出来最大最小值
	/// </summary>
	/// <param name="axis"></param>
	/// <param name="unit"></param>
	/// <returns></returns>
	private static int CountLabelsPerUnit( ValueAxis axis , DateUnit unit )
	{
		// The count is the DiffUnits span between the truncated aaxw() and aaya() values in the
		// given unit, plus one end label when aaxb() or addc() is set; otherwise a zero span still
		// yields 1.
		int nMajorCount = 0;
		if ( axis.aaxb() || axis.bxru().addc() )
			nMajorCount = AxisGridPainter.DiffUnits( unit , ( int ) axis.aaxw() , ( int ) axis.aaya() , axis.bxru().aded() ) + 1;
		else
		{
			nMajorCount = AxisGridPainter.DiffUnits( unit , ( int ) axis.aaxw() , ( int ) axis.aaya() , axis.bxru().aded() );
			if ( nMajorCount == 0 )
				nMajorCount = 1;
		}

		return nMajorCount;
	}

	/// <summary>
	/// 根据最大和最小值以及显示的类型来计算category的类型
	/// </summary>
	/// <param name="axis"></param>
	/// <param name="nMajorCount"></param>
	/// <returns></returns>
	private static DateUnit ResolveLabelUnit( AxisSettings axis , int nMajorCount )
	{
		// Day counts up to 14 keep days, 15–360 map to months, and larger counts map to years.
		// Month counts of 12 or more map to years, and every other unit maps to years.
		if ( axis.aaxg() == DateUnit.Days )
		{
			if ( nMajorCount <= 14 )
				return axis.aaxg();
			if ( nMajorCount > 14 && nMajorCount <= 360 )
				return DateUnit.Months;
			return DateUnit.Years;
		}
		if ( axis.aaxg() == DateUnit.Months )
		{
			if ( nMajorCount >= 12 )
				return DateUnit.Years;
			return DateUnit.Months;
		}
		return DateUnit.Years;
	}

	/// <summary>
	/// 根据显示额axis的类型以及显示数量，设置axis的显示类型，
	/// 主要是设置主要显示间隔单位，显示类型，以及主要显示间隔个数
	/// 次要显示间隔
	/// </summary>
	/// <param name="axis"></param>
	/// <param name="nMajorCount"></param>
	private static void ApplyLabelInterval( AxisSettings axis , int nMajorCount )
	{
		#region for days
		// Sets the major count, the secondary value through aawz, and the unit through both aawv
		// and the aawx overload for each tier. The tier limits match those in FitAxisLabels; the
		// 8–14 tier is the only one that uses 7 as the secondary value.
		if ( axis.aaxg() == DateUnit.Days )
		{
			if ( nMajorCount <= 2 )
			{
				axis.aawx( nMajorCount );
				axis.aawz( 1 );
				axis.aawv( axis.aaxg() );
				axis.aawx( axis.aaxg() );
			}
			else if ( nMajorCount > 2 && nMajorCount <= 7 )
			{
				axis.aawx( 7 );
				axis.aawz( 1 );
				axis.aawv( axis.aaxg() );
				axis.aawx( axis.aaxg() );
			}
			else if ( nMajorCount > 7 && nMajorCount <= 14 )
			{
				axis.aawx( 14 );
				axis.aawz( 7 );
				axis.aawv( axis.aaxg() );
				axis.aawx( axis.aaxg() );
			}
			else if ( nMajorCount > 14 && nMajorCount <= 30 )
			{
				axis.aawx( 1 );
				axis.aawz( 1 );
				axis.aawv( DateUnit.Months );
				axis.aawx( DateUnit.Months );
			}
			else if ( nMajorCount > 30 && nMajorCount <= 360 )
			{
				//因为只给显示30个，那么大于30个用模30求出个数
				axis.aawx( nMajorCount % 30 == 0 ? nMajorCount / 30 : nMajorCount / 30 + 1 );
				// Here and in the later tiers, the secondary value is half of aaxu() truncated,
				// with 1 when that half is 0.
				axis.aawz( ( int ) ( axis.aaxu() / 2 ) == 0 ? 1 : ( int ) ( axis.aaxu() / 2 ) );
				axis.aawv( DateUnit.Months );
				axis.aawx( DateUnit.Months );
			}
			else
			{
				//先粗略计算，然后再改
				double nResult = 0.0;
				double dAddition = 0.0;
				// nMajorCount / 30 is integer division before SplitNiceStep, so 400 days pass 13.
				// The year count is ceil(400/360) = 2, and the adjustment then pulls an oversized
				// step back toward 2.
				SplitNiceStep( nMajorCount / 30 , out nResult , out dAddition );
				double nYearCount = nMajorCount % 360 == 0 ? nMajorCount / 360 : nMajorCount / 360 + 1;

				double nAddition = ( nResult - nYearCount ) / ( nYearCount );
				if ( nAddition > 1 )
					nResult = nYearCount;
				else if ( nAddition > 0.3 )
					nResult = ( nYearCount + ( int ) ( ( nResult - nYearCount ) / 2 ) );
				axis.aawx( nResult );
				axis.aawz( ( int ) ( axis.aaxu() / 2 ) == 0 ? 1 : ( int ) ( axis.aaxu() / 2 ) );
				axis.aawv( DateUnit.Years );
				axis.aawx( DateUnit.Years );

			}

		}
		#endregion
		#region for months
		else if ( axis.aaxg() == DateUnit.Months )
		{
			if ( nMajorCount < 12 )
			{
				axis.aawx( nMajorCount );
				axis.aawz( ( int ) ( axis.aaxu() / 2 ) == 0 ? 1 : ( int ) ( axis.aaxu() / 2 ) );
				axis.aawv( DateUnit.Months );
				axis.aawx( DateUnit.Months );
			}
			else
			{
				//先粗略计算，然后再改
				double nResult = 0.0;
				double dAddition = 0.0;
				SplitNiceStep( ( double ) nMajorCount , out nResult , out dAddition );

				double nYearCount = nMajorCount % 12 == 0 ? nMajorCount / 12 : nMajorCount / 12 + 1;
				double nAddition = ( nResult - nYearCount ) / ( nYearCount );
				if ( nAddition > 1 )
					nResult = nYearCount;
				else if ( nAddition > 0.3 )
					nResult = ( nYearCount + ( int ) ( ( nResult - nYearCount ) / 2 ) );

				axis.aawx( nResult );
                axis.aawz(1);
				axis.aawv( DateUnit.Years );
				axis.aawx( DateUnit.Years );

			}

		}
		#endregion
		#region for years
		else
		{
			//先粗略计算，然后再改
			double nResult = 0.0;
			double dAddition = 0.0;
			// For year units, the count is scaled by 12 before SplitNiceStep, and the result is
			// then compared with the raw year count.
			SplitNiceStep( ( double ) ( nMajorCount * 12 ) , out nResult , out dAddition );

			double nYearCount = nMajorCount;
			double nAddition = ( nResult - nYearCount ) / ( nYearCount );
			if ( nAddition > 1 )
				nResult = nYearCount;
			else if ( nAddition > 0.3 )
				nResult = ( nYearCount + ( int ) ( ( nResult - nYearCount ) / 2 ) );

			axis.aawx( nResult );
			axis.aawz( ( int ) ( axis.aaxu() / 2 ) == 0 ? 1 : ( int ) ( axis.aaxu() / 2 ) );
			axis.aawv( DateUnit.Years );
			axis.aawx( DateUnit.Years );
		}
		#endregion

	}

	/// <summary>
	/// 将每个值转换为整数
	/// </summary>
	/// <param name="values"></param>
	/// <param name="flag"></param>
	/// <returns></returns>
	internal static IntList MeasureAllLabels( System.Collections.ArrayList values , bool flag )
	{
		// Keeps one entry per input, in input order. The out value is added whatever
		// TryConvertToInt returns, so a failed conversion still adds an entry.
		IntList result = new IntList();
		for ( int i = 0 ; i < values.Count ; i++ )
		{
			int converted;
			TryConvertToInt( ( ( ValueHolderBase ) values[i] ).GetValue() , flag , out converted );
			result.Add( converted );
		}
		return result;
	}

	/// <summary>
	/// y坐标的范围
	/// </summary>
	/// <param name="canvas"></param>
	/// <param name="axis"></param>
	/// <param name="shippingMajorTick">最大值</param>
	/// <param name="shippingMinorTick">最小值</param>
	/// <param name="numRange"></param>
	/// <param name="category"></param>
	/// <param name="axisBgnd"></param>
	/// <param name="bVertical"></param>
	/// <param name="oApp"></param>
	internal static void ComputeAxisScale( Canvas canvas , ValueAxis axis , double shippingMajorTick , double shippingMinorTick ,
		System.Collections.ArrayList numRange , ChartType2 category , System.Drawing.Rectangle axisBgnd , bool bVertical , Series oApp )
	{
		double shippingMajorTick2 = shippingMajorTick;
		double actualMajorTick = shippingMinorTick;
		ChartArea chart = axis.bxru();

		// Equal bounds that are both zero are replaced by a 0–10 range, written through aawy(10)
		// and aaxb(1), so that the step and tick loops have a span to cover.
		if ( shippingMajorTick == shippingMinorTick )
		{
			if ( shippingMajorTick == 0 )
			{
				axis.aawy( 10 );
				shippingMajorTick = 10;
				shippingMajorTick2 = 10;
				axis.aaxb( 1 );
			}
		}
		bool chkMin = axis.aayh();
		bool chkMax = axis.aayi();

		double stepLen = 0;
		int shipping = 1;
		// When oApp.kpl() is set, a maximum of exactly 100 is written through aawy when aayh() is
		// set, and a minimum of 1 or more writes 1 through aaxb when aayi() is set.
		bool isChart = oApp.kpl();
		if ( isChart )
		{
			if ( shippingMajorTick == 100 && axis.aayh() )
			{
				axis.aawy( 100 );
			}
			if ( shippingMinorTick >= 1 && axis.aayi() )
			{
				axis.aaxb( 1 );
			}
		}

		double dMaxLegalValue = 0;
		double dMinLegalValue = 0;

		//根据最大最小值，计算最合适的值
        ResolveScaleBounds(ref dMaxLegalValue, ref dMinLegalValue, ref shippingMinorTick, ref shippingMajorTick, ref stepLen, ref shipping, axis, bVertical);
		//根据现有的数值，规划图表的y坐标的值
		GenerateTickValues( axis , shipping , stepLen , dMinLegalValue , dMaxLegalValue , numRange , shippingMajorTick2 , actualMajorTick , chkMin , chkMax , isChart );


		//对基本坐标的布局进行排版---根据label的个数，来计算拥挤度，如果拥挤则调整基本坐标的其他规划
		int val = MeasureLabelExtent2( canvas , axis , bVertical , oApp , axisBgnd );
		// The limit is the chart.addx() size when adei() is set, otherwise the axis background. A
		// vertical axis is compared with the width because MeasureLabelExtent2 sums label widths
		// in that case.
		int criticalValue = 0;
		if ( axis.bxru().adei() )
		{
			if ( bVertical )
				criticalValue = ( int ) chart.addx().acgj();
			else
				criticalValue = ( int ) chart.addx().acgl();
		}
		else
		{
			if ( bVertical )
				criticalValue = axisBgnd.Width;
			else
				criticalValue = axisBgnd.Height;
		}
        // Only when aayj() is set and there are more than 3 ticks, the step grows by 1 and the
        // ticks are rebuilt until the measured labels fit. A zero limit skips this loop.
        while (axis.aayj() && numRange.Count > 3 && val > criticalValue && criticalValue!= 0)
        {
			stepLen++;
			GenerateTickValues( axis , shipping , stepLen , dMinLegalValue , dMaxLegalValue , numRange , shippingMajorTick2 , actualMajorTick , chkMin , chkMax , isChart );
			val = MeasureLabelExtent2( canvas , axis , bVertical , oApp , axisBgnd );
		}
		if ( numRange.Count >= 2 )
		{

			// numRange is descending after GenerateTickValues, so index 0 holds the largest tick
			// and the last index the smallest. Each is passed through aaxp before being written
			// back.
			if ( chkMin )
			{
				axis.aawy( axis.aaxp( ( double ) numRange[0] ) );
			}
			if ( chkMax )
			{
				axis.aaxb( axis.aaxp( ( double ) numRange[numRange.Count - 1] ) );
			}
			if ( axis.aayj() )
			{
				axis.aawx( axis.aaxp( stepLen ) );
			}
			if ( axis.aayk() )
			{
				axis.aawz( axis.aaxu() );
			}

		}

	}


	/// <summary>
	/// 计算Value的可以使用的最大最小值以及刻度值
	/// </summary>
	/// <param name="maxLegalValue"></param>
	/// <param name="minLegalValue"></param>
	/// <param name="shippingMinorTick">最小值</param>
	/// <param name="shippingMajorTick">最大值</param>
	/// <param name="stepLen"></param>
	/// <param name="shipping"></param>
	/// <param name="axis"></param>
	/// <param name="chHasX"></param>
    private static void ResolveScaleBounds(ref double maxLegalValue , ref double minLegalValue, ref double shippingMinorTick, ref double shippingMajorTick, ref double stepLen, ref int shipping , ValueAxis axis , bool chHasX)
	{
		// Sets the aaxq or aaye flag when the matching value is not set (aayj() or aayk() is
		// false) and its aaxq-converted value is zero or less.
		if ( !axis.aayj() && axis.aaxq( axis.aaxu() ) <= 0 )
			axis.aaxq( true );
		if ( !axis.aayk() && axis.aaxq( axis.aaxy() ) <= 0 )
			axis.aaye( true );
		stepLen = axis.aaxq( axis.aaxm() );
		double minValue = 0;
		double maxValue = 0;
		// With aayj() set, the bounds are widened to whole numbers, so 2.3–7.6 becomes 2–8.
		// Otherwise the raw bounds are kept, and the step comes from aaxu() instead of aaxm().
		if ( axis.aayj() )
		{
			minValue = FloorSigned( shippingMinorTick );
			maxValue = CeilSigned( shippingMajorTick );
			minLegalValue = minValue;
			maxLegalValue = maxValue;
		}
		else
		{
			stepLen = axis.aaxq( axis.aaxu() );
			minValue = shippingMinorTick;
			maxValue = shippingMajorTick;
			minLegalValue = minValue;
			maxLegalValue = maxValue;
		}

		// When both aayh() and aayi() are set, the lower legal bound becomes 0 for all-positive
		// data, or the floored minimum otherwise, is written through aaxb, and ticks are built
		// upward from it.
		if ( axis.aayh() )
		{
			if ( axis.aayi() )
			{
				shipping = 3;
				if ( minValue >= 0 && maxValue >= 0 )
				{
					axis.aaxb( axis.aaxp( 0 ) );
					shipping = 2;
					minLegalValue = 0;
				}
				else
				{
					axis.aaxb( axis.aaxp( minValue ) );
					shipping = 2;
					minLegalValue = minValue;
				}
				return;
			}
		}
		// Each remaining case takes the aaxw() maximum, the aaya() minimum, or both from the axis,
		// overwriting the caller's bounds through the ref parameters.
		if ( !axis.aayh() && axis.aayi() )
		{
			shipping = 1;
			maxLegalValue = axis.aaxq( axis.aaxw() );
			shippingMajorTick = maxLegalValue;
		}
		else if ( axis.aayh() && !axis.aayi() )
		{
			shipping = 2;
			minLegalValue = axis.aaxq( axis.aaya() );
			shippingMinorTick = minLegalValue;

		}
		else
		{
			shipping = 2;
			minLegalValue = axis.aaxq( axis.aaya() );
			maxLegalValue = axis.aaxq( axis.aaxw() );
			shippingMinorTick = axis.aaxq( axis.aaya() );
			shippingMajorTick = axis.aaxq( axis.aaxw() );
		}
	}

	/// <summary>
	/// 根据最大最小值，步长来确定需要显示的坐标轴的值
	/// </summary>
	/// <param name="axis">坐标轴</param>
	/// <param name="shipping">1为从最大值向下，2为从最小值向上，其他为从0向两侧</param>
	/// <param name="stepLen">step:等差数列</param>
	/// <param name="dMinLegalValue">最小值</param>
	/// <param name="dMaxLegalValue">最大值</param>
	/// <param name="numRange">numRange:ArrayList的值为等差级数</param>
	/// <param name="shippingMajorTick"></param>
	/// <param name="actualMajorTick"></param>
	/// <param name="chkMin"></param>
	/// <param name="chkMax"></param>
	/// <param name="isChart"></param>
	private static void GenerateTickValues( ValueAxis axis , int shipping , double stepLen , double dMinLegalValue , double dMaxLegalValue ,
		System.Collections.ArrayList numRange , double shippingMajorTick , double actualMajorTick , bool chkMin , bool chkMax , bool isChart)
	{

		numRange.Clear();

		// Direction 1 counts down from the maximum. The SubtractPrecise test keeps the loop going
		// below the minimum while that result stays under one step, so one tick can fall below it.
		// Unless aayi() is set, values under aayp() are replaced by aayp().
		if ( shipping == 1 )
		{
			for ( double iii = dMaxLegalValue ; iii >= dMinLegalValue || ExportHelper.SubtractPrecise( dMinLegalValue , iii ) < stepLen ; iii -= stepLen )
			{
				if ( !axis.aayi() )
				{
					if ( iii < axis.aayp() )
						numRange.Add( axis.aayp() );
					else
						numRange.Add( iii );
				}
				else
					numRange.Add( iii );
			}

		}
		else if ( shipping == 2 )
		{
			// Direction 2 counts up from the minimum and may go just past the maximum, since it
			// runs while the value stays under maximum + step. Example: 0 to 10 by 5 gives 0, 5,
			// 10, reversed to 10, 5, 0. Unless aayh() is set, values over aayo() become aayo().
			for ( double iii = dMinLegalValue ; iii <= dMaxLegalValue || iii < dMaxLegalValue + stepLen ; iii += stepLen )
			{
                if (!axis.aayh())
                {
                    if (iii > axis.aayo())
                        numRange.Add(axis.aayo());
                    else
                        numRange.Add(iii);
                }
                else
                    numRange.Add(iii);
			}
			numRange.Reverse();
		}
		else
		{
			// The two-sided direction builds 0 upward, reverses that part, then appends the values
			// from −step downward, so the whole list stays descending through zero.
			for ( double value = 0 ; value <= dMaxLegalValue || ExportHelper.SubtractPrecise( value , dMaxLegalValue ) < stepLen ; value += stepLen )
			{
                if (!axis.aayh())
                {
                    if (value > axis.aayo())
                        numRange.Add(axis.aayo());
                    else
                        numRange.Add(value);
                }
                else
                    numRange.Add(value);
			}
			numRange.Reverse();
			for ( double value = -stepLen ; value >= dMinLegalValue || ExportHelper.SubtractPrecise( dMinLegalValue , value ) < stepLen ; value -= stepLen )
			{
				if ( !axis.aayi() )
				{
					if ( value < axis.aayp() )
						numRange.Add( axis.aayp() );
					else
						numRange.Add( value );
				}
				else
					numRange.Add( value );
			}
		}
	}

	/// <summary>
	/// 远离零取整
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	private static int RoundAwayFromZero( double value )
	{
		// Example: 2.1 gives 3 and −2.1 gives −3; exact integers are returned unchanged.
		if ( value >= 0 )
			return ( int ) Math.Ceiling( value );
		return -( int ) Math.Ceiling( -value );
	}

	/// <summary>
	/// 封装得到文字的长度的方法
	/// </summary>
	/// <param name="canvas"></param>
	/// <param name="axis"></param>
	/// <param name="bVertical"></param>
	/// <param name="oApp"></param>
	/// <param name="bgnd"></param>
	/// <returns></returns>
	private static int MeasureLabelExtent2( Canvas canvas , ValueAxis axis , bool bVertical , Series oApp , System.Drawing.Rectangle bgnd )
	{
		// Series axes report no extent, so the widening loop in ComputeAxisScale never runs for
		// them.
		if ( axis.aayb() == AxisKind2.Series )
			return 0;
		int val = 0, i = 0;
		ChartArea chart = axis.bxru();
		double value;
		TextStyle3 tmpTextAlign = axis.bxrz();
		ShapeNode3 fontProperty = oApp.knl().aqjd( 0 );
		string saveFormat = fontProperty.GetLabel();
		bool isChecked = fontProperty.GetIsChecked();
		bool bUseFormat = false;
		if ( tmpTextAlign.cbvg() )
		{
			if ( fontProperty != null )
				bUseFormat = true;
		}
        for (i = 0; i < axis.aaur.Count; i++)
        {
            value = axis.aaxp((double)axis.aaur[i]);
            // When oApp.kpl() is set, each value is divided by 100 and formatted with a pooled
            // format string in place of the label format.
            if (oApp.kpl())
            {
                //为百分比的时候，除以100
                value /= 100;
                saveFormat = StringPool.Lookup(-187824775);
            }
            string text = string.Empty;

            if (bUseFormat)
                text = CellRenderer3.FormatValue(chart.adex(), value, saveFormat, isChecked, chart.aded());
            else
                text = AxisGridPainter.FormatCellText(axis, value);
            Size newSize = new Size(bgnd.Width, bgnd.Height);
            Size sizeText = TextLayoutHelper.MeasureRotatedTextSize(chart.rnj(), text, tmpTextAlign.cbvi(), tmpTextAlign.GetFont(), newSize, TextAlignment2.Center, TextAlignment2.Center, chart.rno());
            if (bVertical)
            {

                // End labels count half their size and middle labels their full size, less 1 and 2
                // pixels for shared edges. Example: three labels 20 wide give 9 + 18 + 9 = 36.
                if (i == 0 || i == axis.aaur.Count - 1)
                    val += sizeText.Width / 2;
                else
                    val += sizeText.Width;
            }
            else
            {
                if (i == 0 || i == axis.aaur.Count - 1)
                    val += sizeText.Height / 2;
                else
                    val += sizeText.Height;
            }
            //交叉的地方可以共用一个刻度，所以减去一个
            if (i == 0 || i == axis.aaur.Count - 1)
                val = val - 1;
            else
                val = val - 2;
        }
		return ( int ) ( val + 0.5 );
	}

	/// <summary>
	/// 对于一个数，取得不小于它的最小整数
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	private static double CeilSigned( double value )
	{
		// Example: 2.3 gives 3 and −2.3 gives −2, the ceiling for both signs, since the negative
		// case drops the fraction of the absolute value.
		bool chkBig = true;
		if ( value < 0 )
			chkBig = false;

		value = Math.Abs( value );
		double iBase = Convert.ToInt64( Math.Floor( value ) );
		if ( chkBig )
		{
			if ( iBase != value )
				iBase++;
			return iBase;
		}
		else
			return -iBase;
	}

	/// <summary>
	/// 对于一个数，取得不大于它的最大整数
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	private static double FloorSigned( double value )
	{
		// Example: 2.3 gives 2 and −2.3 gives −3, the floor for both signs; exact integers come
		// back unchanged.
		bool chkBig = true;
		if ( value < 0 )
			chkBig = false;

		value = Math.Abs( value );
		double iBase = Convert.ToInt64( Math.Floor( value ) );
		if ( !chkBig )
		{
			if ( iBase != value )
				iBase++;
			return -iBase;
		}
		else
			return iBase;
	}

	/// <summary>
	/// Returns false if any entry of addk() is one of the three radar types, even a hidden one.
	/// Otherwise it returns true if at least one entry is visible, and false for an empty list.
	/// </summary>
	private static bool CanFitHorizontally( ChartArea chart )
	{
		for ( int i = 0 ; i < chart.addk().Count ; i++ )
		{
			IPageModel axis = chart.addk()[i];
			if ( axis.GetKey() == ChartType2.Radar || axis.GetKey() == ChartType2.RadarFilled || axis.GetKey() == ChartType2.RadarWithDataMarkers )
				return false ;
		}
		for ( int i = 0 ; i < chart.addk().Count ; i++ )
		{
			if ( chart.addk()[i].IsVisible() )
				return true ;
		}
		return false ;
	}

	/// <summary>
	/// 拷贝轴属性
	/// </summary>
	/// <param name="axis"></param>
	/// <param name="src"></param>
	private static void CopyLayoutState( AxisSettings axis , AxisSettings src )
	{
		// Nothing is copied when the target's aaxp() flag is set. Otherwise each flag is copied
		// from the source, and the matching value is copied only when that source flag is false,
		// so values under a set flag are left as they are.
		if ( axis.aaxp() )
			return ;
		axis.aawv( src.aaxb() );
		axis.aaww( src.aaxh() );
		axis.aaxb( src.aaxq() );
		if( !src.aaxq() )
		axis.aaww( src.aaxg() );
		axis.aawv( src.aaxv() );
		axis.aawx( src.aaxz() );
		axis.aaxq( src.aayj() );
		if( !src.aayj() )
		axis.aawx( src.aaxu() );
		axis.aaye( src.aayk() );
		if( !src.aayk())
		axis.aawz( src.aaxy() );
		axis.aaxo( src.aayh() );
		if( !src.aayh())
		axis.aawy( src.aaxw() );
		axis.aaxp( src.aayi() );
		if( !src.aayi())
		axis.aaxb( src.aaya() );
	}


	#endregion
}
