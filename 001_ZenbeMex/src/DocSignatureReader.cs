/*
 * Gathers a document's digital signatures into one collection in two passes: first from named
 * entries found under a fixed key, then from a binary stream. Either pass returns without effect
 * when its source is absent. The binary pass reads a count, skips a header, drops one integer,
 * then reads signature records until a zero marker.
 */
using System.IO;
using System.Text;

using ZenbeMex;
using ZenbeMex.DigitalSignatures;

internal static class DocSignatureReader
{
    internal static void Read(ZG doc, DigitalSignatureCollection signatures, IWarningCallback warningCallback)
    {
        DocSignatureReader.ReadXmlSignatures(doc, signatures, warningCallback);
        DocSignatureReader.ReadBinarySignatures(doc, signatures, warningCallback);
    }

    private static void ReadXmlSignatures(ZG doc, DigitalSignatureCollection signatures, IWarningCallback warningCallback)
    {
        vN u = doc.s().u(YFP.O(-746018377));
        if (u == null) return;
        foreach (string bstrName in u.Keys)
        {
            TCJ.c(u.b(bstrName), new JUT(doc), signatures, warningCallback);
        }
    }

    private static void ReadBinarySignatures(ZG doc, DigitalSignatureCollection signatures, IWarningCallback warningCallback)
    {
        Stream dataStream = doc.s().b(YFP.O(-746018388));
        if (dataStream == null) return;

        BinaryReader reader = new BinaryReader(dataStream, Encoding.Unicode);
        int count = reader.ReadInt32();

        // The count only decides whether a header is present; its value sets no loop bound.
        SkipHeader(reader, count);

        reader.ReadInt32();

        GUT s = new GUT(doc.s());

        ReadSignatures(reader, signatures, s.m(), warningCallback);
    }

    private static void SkipHeader(BinaryReader reader, int count)
    {
        if (count <= 0)
            return;

        reader.ReadInt32();
        reader.ReadInt32();

        // Header entries end at a zero integer; each other entry carries one more integer and a
        // length-prefixed byte block.
        for (; ; )
        {
            int n = reader.ReadInt32();
            if (n == 0) break;

            reader.ReadInt32();
            int strSize = reader.ReadInt32();

            reader.ReadBytes(strSize);
        }

        reader.ReadBytes(8);
    }

    private static void ReadSignatures(BinaryReader reader, DigitalSignatureCollection signatures, byte[] data, IWarningCallback warningCallback)
    {
        // Each record is preceded by a nonzero integer whose value is otherwise unused; zero ends
        // the list.
        for (int n = reader.ReadInt32(); n != 0; n = reader.ReadInt32())
        {
            DigitalSignature r = CUT.d(reader, data);
            signatures.c(r);
            // Invalid signatures are still added to the collection; the warning is only a notice.
            if (!r.IsValid && warningCallback != null)
                warningCallback.Warning(new WarningInfo(WarningType.UnexpectedContent, WarningSource.Doc, YFP.O(-746384921)));
        }
    }
}
