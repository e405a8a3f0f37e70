namespace Aspose.Cells.GridDesktop;

using System;

/// <summary>
/// Mutable row and column pair with value equality. Row and Column can be set, so changing a
/// location used as a dictionary key or held in a hash set changes its hash and loses it.
/// </summary>
public class CellLocation
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int row;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int column;

    public CellLocation()
    {
        this.column = 0;
        this.row = 0;
    }

    public CellLocation(int cRow, int cCol)
    {
        this.row = cRow;
        this.column = cCol;
    }

    public int Column
    {
        get
        {
            return this.column;
        }

        set
        {
            this.column = value;
        }
    }

    public int Row
    {
        get
        {
            return this.row;
        }

        set
        {
            this.row = value;
        }
    }

    /// <summary>
    /// <para>Returns a System.String that represents the current System.Object. </para>
    /// </summary>
    /// <returns>A System.String that represents the current System.Object.</returns>
    public override String ToString()
    {
        return StringTable.buhs(-1669545842) + this.row.ToString() + StringTable.buhs(-1669545829) + this.column.ToString();
    }

    /// <summary>
    /// <para>Determines whether the specified System.Object is equal to the current System.Object. </para>
    /// </summary>
    /// <param name="obj">The System.Object to compare with the current System.Object.</param>
    /// <returns>true if the specified System.Object is equal to the current System.Object; otherwise, false.</returns>
    public override bool Equals(Object obj)
    {
        // Requires an exact type match, so an instance of a subclass never equals a plain
        // CellLocation with the same row and column.
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        var item2 = (CellLocation)obj;
        return this.row == item2.row && this.column == item2.column;
    }

    /// <summary>
    /// <para>Serves as a hash function for a particular type. </para>
    /// </summary>
    /// <returns>A hash code for the current System.Object.</returns>
    public override int GetHashCode()
    {
        // XOR makes swapped coordinates collide: (2,5) and (5,2) both hash to 7. Equals still
        // tells them apart.
        return this.row.GetHashCode() ^ this.column.GetHashCode();
    }

    public static bool operator ==(CellLocation item1, CellLocation item2)
    {
        // The object casts compare references, which avoids recursing into this operator. Two
        // nulls compare equal.
        if ((object)item1 == (object)item2)
        {
            return true;
        }

        if ((object)item1 == null)
        {
            return false;
        }

        if ((object)item2 == null)
        {
            return false;
        }

        return item1.row == item2.row && item1.column == item2.column;
    }

    public static bool operator !=(CellLocation item1, CellLocation item2)
    {
        return !(item1 == item2);
    }
}
