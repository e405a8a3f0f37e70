/*
 * Issues new object handles for the wrapped CAD image and keeps its HANDSEED header entry in step.
 * The constructor fixes the starting value once: one above the hexadecimal HANDSEED value, or, if
 * that entry is missing, zero or unreadable, one above the largest object handle. Each
 * AllocateHandle call returns the counter as a string, adds one and writes the new value back to
 * the header.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
using CadBaseObject = ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject;

internal sealed class HandleSeedManager
{
    private long nextHandle;
    private readonly EldeTix image;

    public HandleSeedManager(EldeTix image)
    {
        this.image = image;
        Initialize();
    }

    private long GetNextHandle()
    {
        return nextHandle;
    }

    private void SetNextHandle(long value)
    {
        nextHandle = value;
    }

    /// <summary>
    /// Example: a counter of 27 is returned formatted, then 28 is stored in both the counter and
    /// the header, so the header names the next handle to issue.
    /// </summary>
    public string AllocateHandle()
    {
        long current = GetNextHandle();
        string handle = current.ToString(ResourceStrings2.GetString(-923316904));
        SetNextHandle(current + 1L);
        UpdateHeaderSeed(GetNextHandle());
        return handle;
    }

    private void UpdateHeaderSeed(long seed)
    {
        List<CadParameter> parameters = new List<CadParameter>();
        CadStringParameter parameter = new CadStringParameter(CadEntityAttribute.Cad005);
        parameter.Value = seed.ToString(ResourceStrings2.GetString(-923316904));
        parameters.Add(parameter);
        // The key is checked first so that Add is used only for a new entry, and an existing one
        // is replaced through the indexer.
        if (!image.Header.HeaderProperties.ContainsKey(CadHeaderAttribute.HANDSEED))
        {
            image.Header.HeaderProperties.Add(CadHeaderAttribute.HANDSEED, parameters);
            return;
        }

        image.Header.HeaderProperties[CadHeaderAttribute.HANDSEED] = parameters;
    }

    private void Initialize()
    {
        long seed;
        if (TryReadHeaderSeed(out seed))
        {
            SetNextHandle(seed + 1L);
            return;
        }

        SetNextHandle(GetMaxObjectHandle() + 1);
    }

    private bool TryReadHeaderSeed(out long seed)
    {
        seed = 0L;
        // Any exception here makes the method return false, such as from an empty parameter list,
        // a null value or text that is not hexadecimal.
        try
        {
            if (image.Header.HeaderProperties.ContainsKey(CadHeaderAttribute.HANDSEED))
            {
                seed = long.Parse(
                    image.Header.HeaderProperties[CadHeaderAttribute.HANDSEED][0].GetValue().ToString(),
                    NumberStyles.HexNumber);
            }

            if (seed == 0L)
            {
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    private int GetMaxObjectHandle()
    {
        List<CadBaseObject> objects = new List<CadBaseObject>(image.Objects);
        int[] handles = new int[objects.Count];
        for (int index = 0; index < objects.Count; index++)
        {
            // A handle that is not valid hexadecimal or does not fit an int throws here, and
            // nothing on this path catches it, so the constructor fails.
            handles[index] = int.Parse(objects[index].ObjectHandle, NumberStyles.HexNumber);
        }

        SortHandles(handles, 0L, handles.Length - 1);
        // Only the largest handle is used; with no objects the result is 0, so the first handle
        // issued is 1.
        if (handles.Length != 0)
        {
            return handles[handles.Length - 1];
        }

        return 0;
    }

    private void SortHandles(int[] handles, long low, long high)
    {
        if (handles.Length <= 1)
        {
            return;
        }

        double pivot = handles[(high - low) / 2L + low];
        long left = low;
        long right = high;
        while (left <= right)
        {
            while (handles[left] < pivot && left <= high)
            {
                left++;
            }

            while (handles[right] > pivot && right >= low)
            {
                right--;
            }

            if (left <= right)
            {
                int swap = handles[left];
                handles[left] = handles[right];
                handles[right] = swap;
                left++;
                right--;
            }
        }

        if (right > low)
        {
            SortHandles(handles, low, right);
        }

        if (left < high)
        {
            SortHandles(handles, left, high);
        }
    }
}
