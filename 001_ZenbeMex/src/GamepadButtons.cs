/*
 * Wraps a FlagBits mask of gamepad buttons. Each Is* query tests one flag through GetMaskEx and
 * reports it as a CompareResult rather than a bool. Equality, the operators and hashing depend
 * only on the raw mask, and ToString builds a short code by testing the flags in a fixed order.
 */
using System;
using System.Text;

internal struct GamepadButtons : IEquatable<GamepadButtons>
{
    /// <summary>
    /// Hidden from the debugger view, because the Is* methods expose the same bits one at a time.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private FlagBits mask;

    public GamepadButtons(FlagBits mask)
    {
        this.mask = mask;
    }

    public CompareResult IsA()
    {
        return GetMaskEx(FlagBits.A);
    }

    public CompareResult IsB()
    {
        return GetMaskEx(FlagBits.B);
    }

    public CompareResult IsX()
    {
        return GetMaskEx(FlagBits.X);
    }
    public CompareResult IsY()
    {
        return GetMaskEx(FlagBits.Y);
    }
    public CompareResult IsBack()
    {
        return GetMaskEx(FlagBits.Back);
    }
    public CompareResult IsSelect()
    {
        return GetMaskEx(FlagBits.Select);
    }
    public CompareResult IsLeftTrigger()
    {
        return GetMaskEx(FlagBits.LeftTrigger);
    }

    public CompareResult IsLeftStick()
    {
        return GetMaskEx(FlagBits.LeftStick);
    }

    public CompareResult IsRightStick()
    {
        return GetMaskEx(FlagBits.RightStick);
    }

    public CompareResult IsRightTrigger()
    {
        return GetMaskEx(FlagBits.RightTrigger);
    }

    public CompareResult IsStart()
    {
        return GetMaskEx(FlagBits.Start);
    }

    /// <summary>
    /// True when any bit is set, including bits that no Is* method tests.
    /// </summary>
    public bool HasAnyFlag()
    {
        return mask != 0;
    }

    /// <summary>
    /// Forwards to the strongly typed Equals overload, so comparing two values involves no boxing.
    /// </summary>
    public static bool operator ==(GamepadButtons left, GamepadButtons right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(GamepadButtons left, GamepadButtons right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Codes are appended in the order of the checks below, not in bit order. A plus Start
    /// therefore gives "ATT", and an empty mask gives an empty string.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        if (IsA() == CompareResult.True)
        {
            sb.Append('A');
        }

        if (IsB() == CompareResult.True)
        {
            sb.Append('B');
        }

        if (IsX() == CompareResult.True)
        {
            sb.Append('X');
        }

        if (IsY() == CompareResult.True)
        {
            sb.Append('Y');
        }

        if (IsBack() == CompareResult.True)
        {
            sb.Append("RH");
        }

        if (IsStart() == CompareResult.True)
        {
            sb.Append("TT");
        }

        if (IsSelect() == CompareResult.True)
        {
            sb.Append("RH");
        }

        if (IsLeftTrigger() == CompareResult.True)
        {
            sb.Append('L');
        }

        if (IsRightTrigger() == CompareResult.True)
        {
            sb.Append('R');
        }

        if (IsLeftStick() == CompareResult.True)
        {
            sb.Append("CU");
        }

        if (IsRightStick() == CompareResult.True)
        {
            sb.Append("BT");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Matches Equals, which also compares only the mask.
    /// </summary>
    public override int GetHashCode()
    {
        return this.mask.GetHashCode();
    }
    public override bool Equals(object obj)
    {
        // Null and boxed values of any other type are unequal.
        return (obj is GamepadButtons) && Equals((GamepadButtons)obj);
    }
    public bool Equals(GamepadButtons other)
    {
        return this.mask == other.mask;
    }

    /// <summary>
    /// Returns True when the mask shares any bit with flag. For a flag made of several bits, one
    /// set bit is enough.
    /// </summary>
    private CompareResult GetMaskEx(FlagBits flag)
    {
        if ((mask & flag) == 0)
        {
            return CompareResult.False;
        }

        return CompareResult.True;
    }
}
