/*
 * Reads a point set in which each point has a color, keeping the points in the inherited list and
 * the colors in their own list. Read works only with a DwfWhipParser as the data reader and
 * branches on the token kind: FixedPoint reads a count and then points with a color index, while
 * DefinedPoint reads points paired with parsed color values. Copies carry the colors over through
 * FillClone.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.FileFormats.Dwf.Whip.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
	[ComVisible(false)]
	public class DwfWhipGouraudPointSet : DwfWhipPointSet
	{
		protected readonly List<int> _colors = new List<int>();

		/// <summary>
		/// Builds a new array on each access, so callers cannot change the stored colors through
		/// it.
		/// </summary>
		public int[] Colors => _colors.ToArray();

		internal override void Read(WhipReader reader, IWhipDataReader dataReader)
		{
			DwfWhipParser parser = null;
			if (dataReader is DwfWhipParser)
			{
				parser = (DwfWhipParser)dataReader;
			}
			if (parser == null)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-923369046));
			}
			// For any other token kind nothing is read and IsMaterialized is left unchanged.
			if (reader.GetTokenKind() == ObjectKind.FixedPoint)
			{
				int num = ReadCount(dataReader);
				for (int i = 0; i < num; i++)
				{
					foreach (DwfWhipLogicalPoint item in dataReader.ReadPoints(1, 16))
					{
						points.Add(item);
					}
					// In this branch the color is stored as an index, not as a color value.
					_colors.Add(dataReader.ReadIndex());
				}
				ReadEndOfObject(dataReader);
				IsMaterialized = true;
			}
			else if (reader.GetTokenKind() == ObjectKind.DefinedPoint)
			{
				int num2 = dataReader.ReadId();
				for (int i = 0; i < num2; i++)
				{
					points.Add(dataReader.ReadPoint());
					_colors.Add(parser.ReadColorValue(false));
				}
				reader.WriteTo(dataReader);
				IsMaterialized = true;
			}
		}

		internal override DwfWhipDrawable CreateCopy()
		{
			DwfWhipGouraudPointSet dwfWhipGouraudPointSet = new DwfWhipGouraudPointSet();
			FillClone(dwfWhipGouraudPointSet);
			return dwfWhipGouraudPointSet;
		}

		protected override void FillClone(DwfWhipDrawable clone)
		{
			base.FillClone(clone);
			// The type check skips copying colors when the clone is not a Gouraud point set.
			if (clone is DwfWhipGouraudPointSet dwfWhipGouraudPointSet)
			{
				dwfWhipGouraudPointSet._colors.AddRange(Colors);
			}
		}
	}
}
