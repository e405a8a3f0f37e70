/*
 * Contract for an indexed node with a depth. Its child, sibling, insert, find, lookup, resolve and
 * append calls take int pairs, and Append writes into a StringBuilder.
 */
using System.Text;

[li]
internal interface IDocumentNode
{
    int GetIndex();

    int GetDepth();

    int GetIndex(int index);

    fdg GetChild(int iCol);

    hcv GetSibling(int iRow);

    bool IsAncestorOf(IDocumentNode colGrp);

    bool Insert(int iRow, int iCol, IPdfValue af);

    IPdfValue Find(int iRow, int iCol);

    aom Lookup(int iRow, int iCol, boe ctx);

    object Resolve(int iRow, int iCol, EvalContext ieRange);

    void Append(int iRow, int iCol, StringBuilder sb, fw fUnit);
}
