/*
 * Holds two output helpers. One renders a node tree into an HTML string through an in-memory
 * stream. The other pads a record writer with zeros up to the next four-byte boundary.
 */
using System;
using System.IO;

using ZenbeMex.Saving;

internal static class ExportHelpers
{
    internal static string SaveToHtmlString(TreeNode3 p0, HtmlSaveOptions p1)
    {
        MemoryStream memoryStream = new MemoryStream();
        string result2;
        using (memoryStream)
        {
            HtmlStreamWriter writer = new HtmlStreamWriter(memoryStream, p1);
            p0.Accept(writer);
            writer.FlushWriter();
            // The bytes are read only after FlushWriter, so output still buffered in the writer is
            // included.
            byte[] bytes = StreamUtil.ReadAllBytes((Stream)memoryStream);
            // The bytes are decoded with the options' own encoding, and then every match of one
            // string-table entry is replaced with another.
            result2 = p1.Encoding.GetString(bytes).Replace(StringTable2.Lookup(-2076243949), StringTable2.Lookup(-2076973731));
        }
        return result2;
    }

    internal static void PadToBlockSize(RecordWriter5 p0, int p1)
    {
        // For example, p1 = 10 gives num = 2, so two zeros are written to reach 12; when p1 is
        // already a multiple of four, nothing is written.
        int num = p1 % 4;
        if (num == 0)
        {
            return;
        }
        int num2 = 0;
        while (num2 < 4 - num)
        {
            p0.dtei(0);
            num2++;
        }
    }
}
