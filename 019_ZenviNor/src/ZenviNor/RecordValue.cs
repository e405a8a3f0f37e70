/*
 * A value record that holds an index, a wrap mode, a CMYK target, a clamp mode and a length. It
 * uses value equality with a matching hash, reports kind 24, and converts to a graphics state
 * record that carries the wrap mode and the target as RGBA.
 */
using System;

namespace ZenviNor
{
	internal sealed class RecordValue : HandleHolder3
	{
		private int index;

		private WrapMode4 key;

		private CmykColor3 target;

		private ClampMode source;

		private int length;

		internal int GetIndex()
		{
			return index;
		}

		internal void SetIndex(int value)
		{
			index = value;
		}

		internal WrapMode4 GetKey()
		{
			return key;
		}

		internal void SetKey(WrapMode4 value)
		{
			key = value;
		}

		internal CmykColor3 GetTarget()
		{
			return target;
		}

		internal void SetTarget(CmykColor3 value)
		{
			target = value;
		}

		internal ClampMode GetSource()
		{
			return source;
		}

		internal void SetSource(ClampMode value)
		{
			source = value;
		}

		internal int GetLength()
		{
			return length;
		}

		internal void SetLength(int value)
		{
			// Only zero is accepted; any other value throws before the field changes, so length
			// can only ever hold 0.
			if (value != 0)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923730687));
			}
			length = value;
		}

		protected bool MatchesFields(RecordValue other)
		{
			// Base handle fields are compared first, then index, key, target, source and length;
			// object.Equals lets two null targets match.
			if (!base.HandleEquals(other))
			{
				return false;
			}
			if (index != other.index)
			{
				return false;
			}
			if (key == other.key && object.Equals(target, other.target) && source == other.source)
			{
				return length == other.length;
			}
			return false;
		}

		public override bool Equals(object obj)
		{
			if (obj != null)
			{
				// A reference-identical argument is equal at once; the exact-type check means only
				// another RecordValue can match.
				if (this != obj)
				{
					if (obj.GetType() != GetType())
					{
						return false;
					}
					return MatchesFields((RecordValue)obj);
				}
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Hashes the fields that MatchesFields compares by repeated multiply-by-397 and XOR,
			// with a null target adding 0; overflow wraps in the default unchecked context.
			int num = base.GetHashCode() * 397;
			int num2 = (num ^ index) * 397;
			int num3 = ((num2 ^ (int)key) * 397 ^ ((target != null) ? target.GetHashCode() : 0)) * 397;
			return (num3 ^ (int)source) * 397 ^ length;
		}

		public override string ToString()
		{
			return string.Format(ResourceStrings2.GetString(-923730666), base.ToString(), key, target, source);
		}

		internal override int GetKind()
		{
			return 24;
		}

		internal GraphicsState2 ToRecord()
		{
			GraphicsState2 state = new GraphicsState2();
			// The wrap mode is converted to WrapMode2 by its numeric value.
			state.SetData((WrapMode2)GetKey(), GetTarget().ToRgba());
			return state;
		}
	}
}
