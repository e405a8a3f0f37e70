/*
 * Collects the parts of a position value and builds a PositionValue2 from them. At most one of an
 * angle, a side or a corner can be set, and the kind field records which one. Build picks the
 * matching PositionValue2.jnv overload and passes it the inherited optionalFlag and the first two
 * inherited items. It then appends any further items in order. Build must come after the flag is
 * set and at least two items are added.
 */
using System;
using GalnoRas.HtmlCss.Css.DataTypes;

internal sealed class BorderRadiusBuilder : ItemCollection2
{
	/// <summary>
	/// Stays 0 until one of the three setters runs, and any second setter call throws, so only one
	/// of angle, side or corner is ever stored.
	/// </summary>
	private PositionValue2.PositionKind kind;

	private AngleConverter angle;

	private Side side;

	private Corner corner;

	internal void SetAngle(AngleConverter angle)
	{
		if (this.kind == 0)
		{
			this.kind = PositionValue2.PositionKind.Angle;
			this.angle = angle;
			return;
		}
		throw new InvalidOperationException(string.Format(StringTable.Lookup(678480615), angle.ToString(), this.kind.ToString()));
	}

	internal void SetSide(Side side)
	{
		if (this.kind == 0)
		{
			this.kind = PositionValue2.PositionKind.Side;
			this.side = side;
			return;
		}
		throw new InvalidOperationException(string.Format(StringTable.Lookup(678480398), side, this.kind.ToString()));
	}

	internal void SetCorner(Corner corner)
	{
		if (this.kind == 0)
		{
			this.kind = PositionValue2.PositionKind.Corner;
			this.corner = corner;
			return;
		}
		throw new InvalidOperationException(string.Format(StringTable.Lookup(678480471), corner, this.kind.ToString()));
	}

	internal PositionValue2 Build()
	{
		if (!this.optionalFlag.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678480382), Array.Empty<object>()));
		}
		// Example: with four items, items 0 and 1 go into jnv and items 2 and 3 are appended
		// afterwards.
		if (this.items.Count < 2)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678480143), this.items.Count));
		}
		PositionValue2.PositionKind positionKind = this.kind;
		PositionValue2 position;
		if (positionKind != PositionValue2.PositionKind.Angle)
		{
			if (positionKind != PositionValue2.PositionKind.Side)
			{
				if (positionKind != PositionValue2.PositionKind.Corner)
				{
					// NotSpecified uses the overload that takes only the flag and two items; a
					// kind outside the four handled values throws.
					if (positionKind != PositionValue2.PositionKind.NotSpecified)
					{
						throw new InvalidOperationException(string.Format(StringTable.Lookup(678480053), this.kind));
					}
					position = PositionValue2.jnv(this.optionalFlag.Value, this.items[0], this.items[1]);
				}
				else
				{
					position = PositionValue2.jnv(this.optionalFlag.Value, this.corner, this.items[0], this.items[1]);
				}
			}
			else
			{
				position = PositionValue2.jnv(this.optionalFlag.Value, this.side, this.items[0], this.items[1]);
			}
		}
		else
		{
			position = PositionValue2.jnv(this.optionalFlag.Value, this.angle, this.items[0], this.items[1]);
		}
		if (this.items.Count > 2)
		{
			for (int i = 2; i < this.items.Count; i++)
			{
				position.Append(this.items[i]);
			}
		}
		return position;
	}
}
