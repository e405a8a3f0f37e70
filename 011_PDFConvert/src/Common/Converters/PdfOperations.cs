using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorroNix.Entity;
using PDFConvert.Common.BllConvert;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Helper;
using PDFConvert.Common.Models;

namespace PDFConvert.Common.Converters
{
    /// <summary>
    /// Splits a PDF into parts: every N chosen pages when splitting by page count (N in
    /// PageRangeSave), else one part per range of the choice ("1-3,5" gives pages 1-3 and page 5);
    /// "全部" is one part. The parts are named file_1.pdf, file_2.pdf, ...
    /// </summary>
    public class PdfSplit : AbstractConvert
    {
        protected override string ConvertItem(ItemInfomation item, string work)
        {
            List<List<int>> parts = GetParts(item);
            for (int i = 0; i < parts.Count; i++)
            {
                string dest = OutputFile(item, "_" + (i + 1), ".pdf");
                EngineHelper.Extract("PDFExtractPages", new ExtractTaskInput
                {
                    SourcePath = item.SourceFilePath,
                    Password = item.Password,
                    DestPath = dest,
                    ExtractPages = parts[i].ToArray()
                }, item);
                Finish(dest, item.RotateAngle, item);
            }
            return OutputFile(item, "_1", ".pdf");
        }

        public static List<List<int>> GetParts(ItemInfomation item)
        {
            if (IsAllPages(item))
                return new List<List<int>> { item.Pagelist };
            if (IsEveryPattern(item))
            {
                int.TryParse(item.PageRangeSave, out int size);
                size = size > 0 ? size : item.Pagelist.Count;
                return Enumerable.Range(0, (item.Pagelist.Count + size - 1) / size)
                    .Select(i => item.Pagelist.Skip(i * size).Take(size).ToList()).ToList();
            }
            return item.PageRangeSave.Split(',', '，')
                .Select(range => string.IsNullOrWhiteSpace(range) ? new List<int>() : FPageNum.GetPage(range))
                .Select(pages => pages.Where(x => x >= 1 && x <= item.TotalPages).ToList())
                .Where(pages => pages.Count > 0).ToList();
        }
    }

    /// <summary>
    /// The chosen pages in one new PDF (file_extract.pdf), or one PDF a page (file_extract_N.pdf),
    /// by PageExtractionOutputMethod.
    /// </summary>
    public class PdfExtractPage : AbstractConvert
    {
        protected override string ConvertItem(ItemInfomation item, string work)
        {
            if (SystemInfos.Singleton.PageExtractionOutputMethod == PageExtractionOutputMethod.OneFile)
            {
                string dest = OutputFile(item, "_extract", ".pdf");
                File.Copy(PreparePdf(item, work), dest, true);
                return dest;
            }
            foreach (int page in item.Pagelist)
            {
                string dest = OutputFile(item, "_extract_" + page, ".pdf");
                EngineHelper.Extract("PDFExtractPages", new ExtractTaskInput
                {
                    SourcePath = item.SourceFilePath,
                    Password = item.Password,
                    DestPath = dest,
                    ExtractPages = new[] { page }
                }, item);
                Finish(dest, item.RotateAngle, item);
            }
            return OutputFile(item, "_extract_" + item.Pagelist[0], ".pdf");
        }
    }

    public class PdfCompress : AbstractConvert
    {
        /// <summary>
        /// The engine's level: above 70 it also recompresses the images.
        /// </summary>
        public const int CompressLevel = 80;

        protected override string ConvertItem(ItemInfomation item, string work)
        {
            string source = PdfToWorkOn(item, work, out string password);
            string dest = OutputFile(item, "_compress", ".pdf");
            EngineHelper.Check(EngineHelper.Engine.PDFCompress(new PDFCompressTaskInput
            {
                SourcePath = source,
                Password = password,
                DestPath = dest,
                CompressLevel = CompressLevel
            }.ToString(), EngineHelper.Progress(item), out string errorInfo), errorInfo);
            return dest;
        }
    }

    /// <summary>
    /// Puts item.OwnPassword on the PDF (file_encrypt.pdf).
    /// </summary>
    public class PdfEncrypt : AbstractConvert
    {
        protected override string ConvertItem(ItemInfomation item, string work)
        {
            string source = PdfToWorkOn(item, work, out string password);
            string dest = OutputFile(item, "_encrypt", ".pdf");
            EngineHelper.Check(EngineHelper.Engine.PDFEncrypt(source, password, item.OwnPassword, dest, out string errorInfo), errorInfo);
            return dest;
        }
    }

    /// <summary>
    /// Takes the password (item.Password) off the PDF (file_decrypt.pdf).
    /// </summary>
    public class PdfDecrypt : AbstractConvert
    {
        protected override string ConvertItem(ItemInfomation item, string work)
        {
            string source = PdfToWorkOn(item, work, out string password);
            string dest = OutputFile(item, "_decrypt", ".pdf");
            EngineHelper.Check(EngineHelper.Engine.PDFDecrypt(source, password, dest, out string errorInfo), errorInfo);
            return dest;
        }
    }

    /// <summary>
    /// The images of the chosen pages as P(page)_(n).jpg files in a folder named after the file; a
    /// file without images ends as Empty.
    /// </summary>
    public class PdfExtractImage : AbstractConvert
    {
        protected override string ConvertItem(ItemInfomation item, string work)
        {
            string folder = OutputFile(item, "", "");
            Directory.CreateDirectory(folder);
            EngineHelper.Extract("PDFExtractImages", new ExtractTaskInput
            {
                SourcePath = item.SourceFilePath,
                Password = item.Password,
                DestPath = folder,
                ExtractPages = item.Pagelist.ToArray()
            }, item);
            if (Directory.GetFiles(folder).Length == 0)
                item.Status = StatusType.Empty;
            return folder;
        }
    }

    /// <summary>
    /// A converter that makes one file of all the files it is given (file_merge.pdf, named after the
    /// first); every item then points at it.
    /// </summary>
    public abstract class JoinConvert : AbstractConvert
    {
        public override bool Convert(ItemInfomation[] items, ref string msg)
        {
            if (!SystemInfos.Singleton.ActionForNonmemberAchieve(this))
            {
                foreach (ItemInfomation item in items)
                    item.Status = StatusType.Cancel;
                return true;
            }
            ItemInfomation first = items[0];
            bool result = Run(first, ref msg, work =>
            {
                foreach (ItemInfomation item in items.Skip(1))
                    InitPageList(item, true);
                string dest = OutputFile(first, "_merge", ".pdf");
                Join(items, dest, first);
                Finish(dest, 0, first);
                foreach (ItemInfomation item in items)
                    item.FileConvertPath = dest;
            });
            foreach (ItemInfomation item in items.Skip(1))
            {
                item.Error = first.Error;
                if (first.Status == StatusType.Error || first.Status == StatusType.Cancel || first.Status == StatusType.Empty)
                    item.Status = first.Status;
            }
            return result;
        }

        protected override string ConvertItem(ItemInfomation item, string work)
        {
            string dest = OutputFile(item, "_merge", ".pdf");
            Join(new[] { item }, dest, item);
            Finish(dest, 0, item);
            return dest;
        }

        protected abstract void Join(ItemInfomation[] items, string dest, ItemInfomation progress);
    }

    /// <summary>
    /// The chosen pages of every PDF, in list order.
    /// </summary>
    public class PdfMerge : JoinConvert
    {
        protected override void Join(ItemInfomation[] items, string dest, ItemInfomation progress)
        {
            EngineHelper.Check(EngineHelper.Engine.Merge("PDFMerge", new MergeTaskInput
            {
                SourceFileList = items.Select(x => new MergeTaskInput.FileItem
                {
                    FilePath = x.SourceFilePath,
                    Password = x.Password,
                    Pages = x.Pagelist.ToArray()
                }).ToArray(),
                DestPath = dest
            }.ToString(), EngineHelper.Progress(progress), out string errorInfo), errorInfo);
        }
    }

    /// <summary>
    /// One page an image, in list order; ImagesQuality Compress has the engine compress the PDF.
    /// </summary>
    public class Img2Pdf : JoinConvert
    {
        protected override void Join(ItemInfomation[] items, string dest, ItemInfomation progress)
        {
            EngineHelper.Convert("Jpg2PDF", new ImageToPDFTaskInput
            {
                SourceFile = items.Select(x => x.SourceFilePath).ToArray(),
                DestPath = dest,
                Compress = SystemInfos.Singleton.ImagesQuality == ImagesQuality.Compress ? 1 : 0
            }, progress);
        }
    }
}
