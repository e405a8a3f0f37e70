/*
 * Cloneable ChangeElement with an Alignment3 root, a List of StyleChangeBase rows, a label, and
 * settable double score, weight and ratio.
 */
using System.Collections.Generic;

internal interface IRecordSet : ChangeElement
{
    Alignment3 Root();

    void SetRoot(Alignment3 p0);

    System.Collections.Generic.List<StyleChangeBase> Rows();

    void SetRows(System.Collections.Generic.List<StyleChangeBase> p0);

    string Label();

    double Score();

    void SetScore(double p0);

    double Weight();

    void SetWeight(double p0);

    double Ratio();

    void SetRatio(double p0);

    object Clone();
}
