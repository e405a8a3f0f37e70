/*
 * Wraps a record with a palette index, count, flags and entry array, each exposed through a paired
 * get and set method, and gives the wrapper value equality. Two states are equal when they have
 * the same runtime type, the base record compares equal, the three numbers match and ArrayComparer
 * finds the entry arrays equal; the hash code mixes the same parts.
 */
using System;
using Aspose.Drawing.ImageOptions;
using Aspose.Drawing;
using System.Numerics;

namespace Aspose.Drawing.Internal.bmp
{
	internal sealed class PaletteState : WrapperBase2
	{
		private uint index;
		private uint count;
		private uint flags;
		private PaletteEntry[] entries;
		internal PaletteState(Record2 record) : base(record)
		{
		}
		internal uint Index()
		{
			return this.index;
		}
		internal void Index(uint value)
		{
			this.index = value;
		}
		internal uint Count()
		{
			return this.count;
		}
		internal void Count(uint value)
		{
			this.count = value;
		}
		internal uint Flags()
		{
			return this.flags;
		}
		internal void Flags(uint value)
		{
			this.flags = value;
		}
		internal PaletteEntry[] Entries()
		{
			return this.entries;
		}
		internal void Entries(PaletteEntry[] value)
		{
			this.entries = value;
		}
		protected bool IsEqualTo(PaletteState other)
		{
			return base.IsEqualTo((Record2)other) && this.index == other.index && this.count == other.count && this.flags == other.flags && ArrayComparer.AreEqual<PaletteEntry>(this.entries, other.entries);
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if ((object)this == obj)
			{
				return true;
			}
			// Requires an exact type match, so an instance of a subclass never equals a
			// PaletteState even when every field matches.
			if (obj.GetType() != this.GetType())
			{
				return false;
			}
			return this.IsEqualTo((PaletteState)obj);
		}
		public override int GetHashCode()
		{
			// Each step multiplies by 397 and XORs in the next field, so the same values in
			// different fields give different hashes.
			return ((((((base.GetHashCode() * 397) ^ (int)this.index) * 397) ^ (int)this.count) * 397) ^ (int)this.flags) * 397 ^ EntriesHashCode(this.entries);
		}
		/// <summary>
		/// Folds the entries in order with the same 397 scheme; a null array and an empty one both
		/// hash to 0.
		/// </summary>
		private static int EntriesHashCode(PaletteEntry[] values)
		{
			int hash = 0;
			if (values != null)
			{
				foreach (PaletteEntry value in values)
				{
					hash = unchecked((hash * 397) ^ System.Collections.Generic.EqualityComparer<PaletteEntry>.Default.GetHashCode(value));
				}
			}
			return hash;
		}
	}

}
