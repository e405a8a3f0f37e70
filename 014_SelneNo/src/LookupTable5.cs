/*
 * Holds an integer table and, on request, expands it into a 256-entry byte table by picking the
 * nearest lower table entry. The fields are opted into JSON serialization.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class LookupTable5 : IBinaryProvider
{
    /// <summary>
    /// The length
    /// </summary>
    [JsonProperty]
    private int length;

    [JsonProperty]
    public byte[] lutData;

    [JsonProperty]
    public int[] tableValues;

    /// <summary>
    /// Initializes a new instance of the <see cref="LookupTable5" /> class.
    /// </summary>
    /// <param name="lut">The look up table.</param>
    public LookupTable5(int[] lut)
    {
        this.tableValues = lut;
        this.length = lut.Length;
    }

    public byte[] GetLookupTable()
    {
        // The byte table is rebuilt on every call from the current tableValues.
        this.BuildLookupTable();
        return this.lutData;
    }

    private void BuildLookupTable()
    {
        this.lutData = new byte[256];
        for (int i = 0; i <= 255; i++)
        {
            // The index is floor(i * length / 255), clamped to the last entry. For length 4: i=0
            // gives 0, i=128 gives 2, and i=255 gives 4, clamped to 3.
            int tableInd = (int) System.Math.Floor((float) (i * length) / 255);
            if (tableInd == length)
            {
                tableInd = length - 1;
            }

            lutData[i] = (byte) this.tableValues[tableInd];
        }
    }
}
