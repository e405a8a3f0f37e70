/*
 * Fills a CmxPathSpec from a NestedStreamContext. Write and the flag-1 branch of WriteWithHeader
 * share one step: a non-negative index from bmtj marks the path closed and picks its Procedure
 * from the buffer's zjt() list. Write then replaces Points with beyo(reader, 5), while flag 2
 * appends beyo(reader, 9) to any points already present. WriteWithTag passes the spec to the
 * context's options instead.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxPathSpecReader : CmxReaderBase, IRecordWriter<CmxPathSpec>
{
    public void Write(NestedStreamContext reader, CmxPathSpec spec)
    {
        int outLine = this.bmtj(reader);
        // When bmtj returns -1 or less, IsClosed and Procedure keep their previous values.
        if (outLine > -1)
        {
            spec.IsClosed = true;
            spec.Procedure = reader.GetBuffer().zjt()[outLine];
        }

        spec.Points = this.beyo(reader, 5);
    }

    public void WriteWithHeader(NestedStreamContext reader, CmxPathSpec spec, byte flag, int count)
    {
        // Flags other than 1 and 2 leave the spec untouched.
        switch (flag)
        {
            case 1:
                int outLine = this.bmtj(reader);
                if (outLine > -1)
                {
                    spec.IsClosed = true;
                    spec.Procedure = reader.GetBuffer().zjt()[outLine];
                }

                break;

            case 2:
                List<CmxPathPointSpec> pointsList = new List<CmxPathPointSpec>();
                if (spec.Points != null)
                {
                    if (spec.Points.Length != 0)
                    {
                        pointsList.AddRange(spec.Points);
                    }
                }

                // Repeated flag-2 calls keep adding points, because the existing array is copied
                // in first.
                pointsList.AddRange(this.beyo(reader, 9));
                spec.Points = pointsList.ToArray();
                break;
        }
    }

    public void WriteWithTag(NestedStreamContext reader, CmxPathSpec spec, ushort id)
    {
        reader.GetOptions().ApplyPathSpec(spec);
    }
}
