/*
 * Turns a table of gray values into a 256-entry byte lookup table by stretching the table over 0
 * to 255 and interpolating linearly between neighbouring entries.
 */
using System;
using Newtonsoft.Json;

[JsonObjectAttribute(MemberSerialization.OptIn)]
internal sealed class LookupTable4 : IBinaryProvider
{
    [JsonProperty]
    private int length;

    [JsonProperty]
    public byte[] LutData;

    [JsonProperty]
    public int[] TableValues;

    public LookupTable4(int[] grayTable)
    {
        this.TableValues = grayTable;
        length = grayTable.Length;
    }

    public byte[] GetLookupTable()
    {
        // The table is rebuilt on every call.
        Init();

        return LutData;
    }

    private void Init()
    {
        LutData = new byte[256];
        for (var i = 0; i <= 255; i++)
        {
            // Maps i onto the table index range. Example: with 5 entries, i = 128 gives 2.008, so
            // entry 2 plus 0.8% of the step to entry 3. At i = 255 the index is 4, and nextIndex
            // is clamped to 4. The byte cast truncates the result.
            var valueIndex = i * (length - 1) / 255f;
            var valueIndexFloor = (int)Math.Floor(valueIndex);
            var nextIndex = valueIndexFloor + 1 <= length - 1 ? valueIndexFloor + 1 : length - 1;
            var valueRatio = valueIndex - valueIndexFloor;
            LutData[i] = (byte)(TableValues[valueIndexFloor] + (valueRatio * (TableValues[nextIndex] - TableValues[valueIndexFloor])));
        }
    }
}
