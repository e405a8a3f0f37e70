using System;

/// <summary>
/// Decides whether codes or characters may start or continue a name.
/// </summary>
[Configuration(FormatKind.Fields)]
internal sealed class CharFilter
{
    /// <summary>
    /// Character ranges allowed at the start.
    /// </summary>
    [Serialized]
    private UnicodeRange[] startRanges;

    /// <summary>
    /// Character ranges allowed after the start.
    /// </summary>
    [Serialized]
    private UnicodeRange[] partRanges;

    /// <summary>
    /// Sorted codes allowed at the start.
    /// </summary>
    [Serialized]
    private int[] startCodes;

    /// <summary>
    /// Sorted codes allowed after the start.
    /// </summary>
    [Serialized]
    private int[] partCodes;

    /// <summary>
    /// The tolerance value.
    /// </summary>
    [Serialized]
    private float tolerance;

    /// <summary>
    /// Initializes a new instance of the <see cref="CharFilter"/> class.
    /// </summary>
    [DefaultConstructor]
    private CharFilter()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CharFilter"/> class.
    /// </summary>
    /// <param name="startCodesValue">The codes allowed at the start.</param>
    /// <param name="partCodesValue">The codes allowed after the start.</param>
    /// <param name="startRangesValue">The ranges allowed at the start.</param>
    /// <param name="partRangesValue">The ranges allowed after the start.</param>
    /// <param name="toleranceValue">The tolerance value.</param>
    internal CharFilter(int[] startCodesValue, int[] partCodesValue, UnicodeRange[] startRangesValue, UnicodeRange[] partRangesValue, float toleranceValue)
    {
        startCodes = startCodesValue;
        partCodes = partCodesValue;
        startRanges = startRangesValue;
        partRanges = partRangesValue;
        tolerance = toleranceValue;

        if (startCodesValue != null)
        {
            Array.Sort(startCodes);
        }

        if (partCodesValue != null)
        {
            Array.Sort(partCodes);
        }
    }

    /// <summary>
    /// Gets the tolerance value.
    /// </summary>
    /// <returns>The tolerance value.</returns>
    internal float GetTolerance()
    {
        return tolerance;
    }

    /// <summary>
    /// Determines whether the code or the first character of the text may start a name.
    /// </summary>
    /// <param name="code">The code to check.</param>
    /// <param name="text">The text whose first character is checked.</param>
    /// <returns>true if allowed at the start; otherwise, false.</returns>
    internal bool IsStartChar(int code, string text)
    {
        if (startCodes != null && Array.BinarySearch(startCodes, code) >= 0)
        {
            return true;
        }

        if (text.Length < 1)
        {
            return false;
        }

        char first = text[0];
        for (int i = 0; i < startRanges.Length; i++)
        {
            if (startRanges[i].Contains((int)first))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Determines whether the code or the character may start a name.
    /// </summary>
    /// <param name="code">The code to check.</param>
    /// <param name="character">The character to check.</param>
    /// <returns>true if allowed at the start; otherwise, false.</returns>
    internal bool IsStartChar(int code, char character)
    {
        if (startCodes != null && Array.BinarySearch(startCodes, code) >= 0)
        {
            return true;
        }

        for (int i = 0; i < startRanges.Length; i++)
        {
            if (startRanges[i].Contains((int)character))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Determines whether the code or the first character of the text may continue a name.
    /// </summary>
    /// <param name="code">The code to check.</param>
    /// <param name="text">The text whose first character is checked.</param>
    /// <returns>true if allowed after the start; otherwise, false.</returns>
    internal bool IsPartChar(int code, string text)
    {
        if (partCodes != null && Array.BinarySearch(partCodes, code) >= 0)
        {
            return true;
        }

        if (text.Length < 1)
        {
            return false;
        }

        char first = text[0];
        for (int i = 0; i < partRanges.Length; i++)
        {
            if (partRanges[i].Contains((int)first))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Determines whether the code or the character may continue a name.
    /// </summary>
    /// <param name="code">The code to check.</param>
    /// <param name="character">The character to check.</param>
    /// <returns>true if allowed after the start; otherwise, false.</returns>
    internal bool IsPartChar(int code, char character)
    {
        if (partCodes != null && Array.BinarySearch(partCodes, code) >= 0)
        {
            return true;
        }

        for (int i = 0; i < partRanges.Length; i++)
        {
            if (partRanges[i].Contains((int)character))
            {
                return true;
            }
        }

        return false;
    }
}
