/*
 * Writes a FieldCode together with an array of BidiChar runs.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;

internal interface IRecordWriter
{
    void Write(FieldCode formatRun, BidiChar[] kernRuns);
}
