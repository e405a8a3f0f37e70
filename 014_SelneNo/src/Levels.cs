/*
 * Wraps a byte buffer that holds five big-endian 16-bit levels and exposes them as properties.
 * Each shadow or highlight setter checks the 0–255 range and keeps a gap of at least 2 from its
 * partner level. It then writes the bytes in place and raises the change event. The midtone is
 * stored in hundredths and is reached either as a float or through GetMidtone/SetMidtone. Handlers
 * are added and removed with lock-free compare-and-swap loops, and OnLevelChanged reads the
 * delegate once.
 */
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Photoshop LevelsData class to initially deal with photoshop resource file
/// </summary>
[Tag]
internal sealed class Levels
{
    /// <summary>
    /// See WebRef!https://www.adobe.com/devnet-apps/photoshop/fileformatashtml/#50577409_pgfId-1037504, p. 36
    /// Actual data exm: 01 00 45 00 CA 03 2E 01 AA 00
    ///                  01 00 30 00 EF 07 8F 00 DE 00 -- red
    ///                  01 00 28 00 F7 07 4C 00 CE 00 -- green
    ///                  01 00 2C 00 EA 07 8F 00 E1 00 -- blue
    /// </summary>
    private byte[] _levelData;

    /// <summary>
    /// Gets or sets the input shadow level
    /// </summary>
    public short InputShadowLevel
    {
        get
        {
            // The offsets in _levelData are: 0 input shadow, 2 input highlight, 4 output shadow, 6
            // output highlight and 8 midtone.
            var val = ByteOrderConverter.ReadInt16BigEndian(_levelData, 0);
            return val;
        }
        set
        {
            // Setting the current value returns before any check, so it neither throws nor raises
            // the event.
            if (value == InputShadowLevel)
            {
                return;
            }

            CheckValue(value);
            // Shadow must stay at least 2 below the highlight: with the highlight at 200 the
            // shadow can be at most 198, and 199 throws.
            if (value > this.InputHighlightLevel - 2)
            {
                throw new ArgumentOutOfRangeException("InputShadowLevel=" + (this.InputHighlightLevel - 2).ToString());
            }

            System.Array.Copy(ByteOrderConverter.Int16ToBigEndianBytes(value), 0, _levelData, 0, 2);

            OnLevelChanged();
        }
    }

    /// <summary>
    /// Gets or sets Input highlight level
    /// </summary>
    public short InputHighlightLevel
    {
        get
        {
            return ByteOrderConverter.ReadInt16BigEndian(_levelData, 2);
        }

        set
        {
            if (value == InputHighlightLevel)
            {
                return;
            }

            CheckValue(value);
            // Mirror of the shadow rule: with the shadow at 10 the highlight must be at least 12.
            if (value < this.InputShadowLevel + 2)
            {
                throw new ArgumentOutOfRangeException("InputHighlightLevel=" + (this.InputShadowLevel + 2).ToString() + " must be greater than InputShadowLevel + 1");
            }

            System.Array.Copy(ByteOrderConverter.Int16ToBigEndianBytes(value), 0, _levelData, 2, 2);

            OnLevelChanged();
        }
    }

    public float InputMidtoneLevel
    {
        get
        {
            // The stored value is in hundredths, so 150 reads back as 1.5.
            return (float)GetMidtone() / 100;
        }

        set
        {
            if (value < 0.01f || value > 9.99f)
            {
                throw new ArgumentOutOfRangeException("midtone range can be in [0.01, 9.99]");
            }

            // For example, 1.5 becomes 150, and the accepted range 0.01–9.99 maps onto the 1–999
            // range that SetMidtone checks.
            SetMidtone((short)(Math.Round(value * 100f)));
        }
    }

    /// <summary>
    /// Gets or sets the output shadow level
    /// </summary>
    public short OutputShadowLevel
    {
        get
        {
            var val = ByteOrderConverter.ReadInt16BigEndian(_levelData, 4);
            return val;
        }

        set
        {
            if (value == OutputShadowLevel)
            {
                return;
            }

            CheckValue(value);
            if (value > this.OutputHighlightLevel - 2)
            {
                throw new ArgumentOutOfRangeException("OutputShadowLevel=" + (this.OutputHighlightLevel - 2).ToString());
            }

            System.Array.Copy(ByteOrderConverter.Int16ToBigEndianBytes(value), 0, _levelData, 4, 2);

            OnLevelChanged();
        }
    }

    /// <summary>
    /// Gets or sets the output highlight level
    /// </summary>
    public short OutputHighlightLevel
    {
        get
        {
            var val = ByteOrderConverter.ReadInt16BigEndian(_levelData, 6);
            return val;
        }

        set
        {
            if (value == OutputHighlightLevel)
            {
                return;
            }

            CheckValue(value);
            if (value < this.OutputShadowLevel + 2)
            {
                throw new ArgumentOutOfRangeException("OutputHighlightLevel=" + (this.OutputShadowLevel + 2).ToString() + " must be greater than OutputShadowLevel + 1");
            }

            System.Array.Copy(ByteOrderConverter.Int16ToBigEndianBytes(value), 0, _levelData, 6, 2);

            OnLevelChanged();
        }
    }

    internal short GetMidtone()
    {
        var val = ByteOrderConverter.ReadInt16BigEndian(_levelData, 8);
        return val;
    }

    internal void SetMidtone(short value)
    {
        if (value == GetMidtone())
        {
            return;
        }

        // The check is done in hundredths, from 1 to 999.
        if (value < 1 || value > 999)
        {
            throw new ArgumentOutOfRangeException("Midtone level value must be in [10,999]");
        }

        System.Array.Copy(ByteOrderConverter.Int16ToBigEndianBytes(value), 0, _levelData, 8, 2);

        OnLevelChanged();
    }

    /// <summary>
    /// Need this function to add data to Properties.AddPropertyFromReadFile for third party users
    /// </summary>
    /// <returns>The byte[] _levelData itself</returns>
    internal byte[] GetData()
    {
        // Returns the same array rather than a copy, so writes through it change these levels
        // without raising the event.
        return _levelData;
    }

    private void OnLevelChanged()
    {
        // Copying to a local first means a concurrent RemoveChanged cannot clear the delegate
        // between the null check and the call.
        EventHandler eh = _levelChanged;
        if (eh != null)
        {
            eh(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Event handler (add or remove) for level changed event
    /// </summary>
    private EventHandler _levelChanged;
    internal Levels(byte[] data)
    {
        // The array is kept by reference and must be long enough for the 16-bit read at offset 8.
        _levelData = data;
    }

    internal void AddChanged(EventHandler value)
    {
        var original = _levelChanged;
        EventHandler combined;
        do
        {
            combined = original;
            EventHandler newValue = (EventHandler)EventHandler.Combine(combined, value);
            // CompareExchange stores the combined delegate only if _levelChanged still equals the
            // value read; otherwise the loop retries with the newer value.
            original = Interlocked.CompareExchange(ref _levelChanged, newValue, combined);
        } while (original != combined);
    }

    internal void RemoveChanged(EventHandler value)
    {
        var original = _levelChanged;
        EventHandler combined;
        do
        {
            combined = original;
            // Same retry pattern as AddChanged, but it removes the handler instead.
            var newValue = (EventHandler)Delegate.Remove(combined, value);
            original = Interlocked.CompareExchange(ref _levelChanged, newValue, combined);
        }
        while (original != combined);
    }

    private void CheckValue(short value)
    {
        // This applies only to the four shadow and highlight levels; the midtone has its own 1–999
        // range.
        if (value < 0 || value > 255)
        {
            throw new ArgumentOutOfRangeException("Value must be between 0 and 255");
        }
    }
}
