using System.Diagnostics;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Represents the location of a cell.
	/// A cell has a cell Row location and cell Column location.
	/// </summary>
	public class CellLocation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int row;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int column;

		/// <summary>
		/// Creates a new instance of the CellLocation class with the specified values.
		/// </summary>
		public CellLocation()
		{
			// The default location is row 0, column 0.
			column = 0;
			row = 0;
		}

		/// <summary>
		/// Creates a new instance of the CellLocation class with the specified values.
		/// </summary>
		/// <param name="cRow">Row of the cell.</param>
		/// <param name="cCol">Column of the cell.</param>
		public CellLocation(int cRow, int cCol)
		{
			row = cRow;
			column = cCol;
		}

		/// <summary>
		/// Represents the column location of a cell.
		/// </summary>
		public int Column
		{
			get
			{
				return column;
			}
			set
			{
				column = value;
			}
		}

		/// <summary>
		/// Represents the row location of a cell.
		/// </summary>
		public int Row
		{
			get
			{
				return row;
			}
			set
			{
				row = value;
			}
		}

		/// <summary>
		/// Returns string of the cell location.
		/// </summary>
		/// <returns>The string represents the location. </returns>
		public override string ToString()
		{
			return StringPool.Lookup(-187787011) + row.ToString() + StringPool.Lookup(-187787066) + column.ToString();
		}

		/// <summary>
		/// Returns a value indicating whether two locations are equal.
		/// </summary>
		/// <param name="obj">The obj being tested for equality.</param>
		/// <returns>True if instances are same type and have same values.</returns>
		public override bool Equals(object obj)
		{
			// Only the same exact type can be equal, so a derived type never equals a base
			// instance.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			CellLocation cellLocation = (CellLocation)obj;
			return row == cellLocation.row && column == cellLocation.column;
		}

		/// <summary>
		/// Gets hash code of the cell location.
		/// </summary>
		/// <returns>Hash code of the cell location.</returns>
		public override int GetHashCode()
		{
			// XOR makes swapped coordinates collide: (1, 2) and (2, 1) give the same hash, though
			// they are not equal.
			return row.GetHashCode() ^ column.GetHashCode();
		}

		/// <summary>
		/// Provides equal operator overload for CellLocation.
		/// </summary>
		/// <param name="a">The first CellLocation object.</param>
		/// <param name="b">The second CellLocatoin object.</param>
		/// <returns>True, if the two CellLocation objects are equal. False, they are not equal.</returns>
		public static bool operator ==(CellLocation a, CellLocation b)
		{
			// Checks identity first, which also treats two nulls as equal. The object casts stop
			// this operator calling itself.
			if ((object)a == (object)b)
			{
				return true;
			}
			// A null never equals a non-null location.
			if ((object)a == null || (object)b == null)
			{
				return false;
			}
			return a.row == b.row && a.column == b.column;
		}

		/// <summary>
		/// Provides not equal operator overload for CellLocation.
		/// </summary>
		/// <param name="a">The first CellLocation object.</param>
		/// <param name="b">The second CellLocatoin object.</param>
		/// <returns>True, if the two CellLocation objects are not equal. False, they are equal.</returns>
		public static bool operator !=(CellLocation a, CellLocation b)
		{
			return !(a == b);
		}
	}
}
