/*
 * Parses the Ir plot command, which takes zero, two or four numeric arguments given as percentages
 * of the extent between two points in the point settings. Zero arguments pass the point settings
 * back to buvd. Two arguments give one point and four give two points. A wrong argument type or
 * count reports a title through ApplyTitle and leaves plotObject null.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PlotObjectHandler : KindBase
	{
		internal override OperationCode GetKind()
		{
			return OperationCode.Ir;
		}

		internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
		{
			CacheDescriptorBase item = null;
			if (properties == null)
			{
				throw new ArgumentNullException(ResourceStrings2.GetString(-923462198));
			}
			// plotObject is set to null on every path that gets this far, because this command
			// produces no plot object.
			plotObject = null;
			// When this check is true, the command is ignored.
			if (properties.GetScaleSettings().edrt())
			{
				return;
			}
			if (GetObjectCount() == 0)
			{
				properties.GetPointSettings().cnce().buvd(properties.GetPointSettings());
				return;
			}
			float x = float.NaN;
			float y = float.NaN;
			float x2 = float.NaN;
			float y2 = float.NaN;
			int count = 0;
			Offset2D point;
			// Only the first four items are converted. Any later items are counted but not
			// type-checked, and the count check below then rejects them.
			foreach (CacheDescriptorBase current in GetObjects())
			{
				item = current;
				count++;
				if (count == 1)
				{
					if (!(item is NumericValue value1))
					{
						ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
						return;
					}
					double firstValue = value1.GetValue();
					point = properties.GetPointSettings().cncg().ffox();
					float maxX = point.GetX();
					point = properties.GetPointSettings().cncg().ffov();
					// Percentage of the X span: 50 with ffox X 1000 and ffov X 200 gives 50 * 800
					// / 100 = 400.
					x = (float)(firstValue * (maxX - point.GetX()) / 100.0);
				}
				if (count == 2)
				{
					if (!(item is NumericValue value2))
					{
						ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
						return;
					}
					double secondValue = value2.GetValue();
					point = properties.GetPointSettings().cncg().ffox();
					float maxY = point.GetY();
					point = properties.GetPointSettings().cncg().ffov();
					y = (float)(secondValue * (maxY - point.GetY()) / 100.0);
				}
				if (count == 3)
				{
					if (!(item is NumericValue value3))
					{
						ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
						return;
					}
					double thirdValue = value3.GetValue();
					point = properties.GetPointSettings().cncg().ffox();
					float maxX2 = point.GetX();
					point = properties.GetPointSettings().cncg().ffov();
					x2 = (float)(thirdValue * (maxX2 - point.GetX()) / 100.0);
				}
				if (count != 4)
				{
					continue;
				}
				if (!(item is NumericValue value4))
				{
					ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
					return;
				}
				double fourthValue = value4.GetValue();
				point = properties.GetPointSettings().cncg().ffox();
				float maxY2 = point.GetY();
				point = properties.GetPointSettings().cncg().ffov();
				y2 = (float)(fourthValue * (maxY2 - point.GetY()) / 100.0);
			}
			// One, three, or five or more arguments are rejected. Zero was already handled before
			// the loop.
			if (count < 2 || count == 3 || count > 4)
			{
				ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
			}
			else if (count == 2)
			{
				properties.GetPointSettings().cnce().buvd(new Offset2D(x, y));
			}
			else if (count == 4)
			{
				properties.GetPointSettings().cnce().buvd(new Offset2D(x, y), new Offset2D(x2, y2));
			}
		}
	}
