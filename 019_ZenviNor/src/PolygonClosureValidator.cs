/*
 * Reads a run of three-float samples into a MarkerByteProvider and closes the run: if the last
 * triple differs from the first, a copy of the first triple is appended.
 */
using ZenviNor.FileFormats.Cad;

internal sealed class PolygonClosureValidator : SolidStreamHandler
{
    internal override StyledElement CreateEntity()
    {
        return new MarkerByteProvider();
    }

    internal override bool ReadEntity(IRenderState2 device, StyledElement entry)
    {
        // A missing device is treated as an error, while a wrong entry type or a missing header
        // only returns false.
        if (device == null)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923393497));
        }

        MarkerByteProvider marker = entry as MarkerByteProvider;
        if (marker == null)
        {
            return false;
        }

        if (device.GetHeader() == null)
        {
            return false;
        }

        try
        {
            // The count is in triples, so a count of 4 reads 12 floats.
            int num = device.GetHeader().ReadCount();
            marker.SetSamples(device.GetHeader().ReadSingles(num * 3));
            // Runs with fewer than two triples are left as read.
            if (marker.GetSamples().Length >= 6)
            {
                bool flag = true;
                for (int i = 0; i < 3; i++)
                {
                    // float.Epsilon is the smallest positive float, so in practice this tests for
                    // an exact match.
                    if (System.Math.Abs(marker.GetSamples()[i] - marker.GetSamples()[marker.GetSamples().Length - (3 - i)]) > float.Epsilon)
                    {
                        flag = false;
                        break;
                    }
                }

                if (!flag)
                {
                    float[] array = marker.GetSamples();
                    // For example, 12 floats grow to 15, and slots 12–14 receive copies of slots
                    // 0–2.
                    System.Array.Resize(ref array, marker.GetSamples().Length + 3);
                    for (int j = 0; j < 3; j++)
                    {
                        array[array.Length - (3 - j)] = array[j];
                    }

                    marker.SetSamples(array);
                }
            }
        }
        catch (System.Exception)
        {
            // Any exception during reading or closing returns false instead of propagating.
            return false;
        }

        return true;
    }
}
