/*
 * Holds an unsigned 16-bit x and y position and an array of ColorBytes items; the setter keeps the
 * given array reference.
 */
using System;
internal sealed class PositionedItems : ShallowCloneable {
	private UInt16 x;
	private UInt16 y;
	private ColorBytes[] items;
	internal UInt16 GetX(
	) {
		return  this.x;
	}
	internal void SetX(UInt16 value) {
		this.x = value;
	}
	internal UInt16 GetY(
	) {
		return  this.y;
	}
	internal void SetY(UInt16 value) {
		this.y = value;
	}
	internal ColorBytes[] GetItems(
	) {
		return  this.items;
	}
	internal void SetItems(ColorBytes[] value) {
		this.items = value;
	}
}
