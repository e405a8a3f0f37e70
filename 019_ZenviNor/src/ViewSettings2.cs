/*
 * Holds five view settings behind getters and setters. Mode accepts only 32 and level accepts only
 * 1; any other value throws ArgumentOutOfRangeException and leaves the stored value unchanged.
 * Priority, offset and bounds take any value. Until their setters run, mode and level read as
 * zero, a value their setters would reject.
 */
using System;
using ZenviNor;

internal sealed class ViewSettings2 : ContextBase {
		private int mode;

		private int level;

		private int priority;

		private Rectangle bounds;

		private int offset;

		public int GetMode()
		{
			return mode;
		}

		public void SetMode(int value)
		{
			bool flag = value != 32;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691487));
			}
			mode = value;
		}

		public int GetLevel()
		{
			return level;
		}

		public void SetLevel(int value)
		{
			bool flag = value != 1;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691466));
			}
			level = value;
		}

		public int GetPriority()
		{
			return priority;
		}

		public void SetPriority(int value)
		{
			priority = value;
		}

		public int GetOffset()
		{
			return offset;
		}

		public void SetOffset(int value)
		{
			offset = value;
		}

		public Rectangle GetBounds()
		{
			return bounds;
		}

		public void SetBounds(Rectangle value)
		{
			bounds = value;
		}
	}
