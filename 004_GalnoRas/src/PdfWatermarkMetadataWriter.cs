/*
 * Records watermark results in a PDF's metadata as JSON under the xmp:Watermarks key. Earlier
 * entries are read back and kept, and each result of the watermark is appended as meta info. The
 * whole list is then serialized and either written over the old value or added as a new entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GalnoRas.Watermark.Internal.MetaInfo;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;
using GalnoRas.Watermark.Watermarks.Results;

internal sealed class PdfWatermarkMetadataWriter : IHostContext
{
    public void AppendMetaInfo(ContentPart a, GalnoRas.Watermark.Watermark b)
    {
        DraneZo.Document document = ((PdfContent)a).GetDocument();
        DocumentMetaInfoContext context = null;
        string key = "xmp:Watermarks";
        if (document.Metadata.Contains(key))
        {
            if (document.Metadata[key] != null)
            {
                context = JsonConvert.DeserializeObject<DocumentMetaInfo>(document.Metadata[key].ToStringValue()).ToContext();
            }
        }
        // Reached when the key is absent or holds null, so the results start a fresh list.
        if (context == null)
        {
            context = new DocumentMetaInfoContext();
            context.Watermarks = new List<WatermarkMetaInfo>();
        }
        foreach (BaseWatermarkResult result in b.GetResults())
        {
            context.Watermarks.Add(result.CreateMetaInfo());
        }
        DraneZo.XmpValue value = new DraneZo.XmpValue(JsonConvert.SerializeObject(new DocumentMetaInfo(context)));
        if (document.Metadata.Contains(key))
        {
            document.Metadata[key] = value;
        }
        else
        {
            document.Metadata.Add(key, value);
        }
    }
}
