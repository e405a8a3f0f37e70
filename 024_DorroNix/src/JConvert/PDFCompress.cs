/*
 * Writes an optimized copy of a PDF. Level 0 copies the file byte for byte; any other level opens
 * it with its password, applies fixed resource optimizations plus image settings derived from the
 * level, and saves to DestPath. No progress is reported, and exceptions become Fail.
 */
using DraneZo.Optimization;
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace DorroNix.JConvert
{
    public class PDFCompress : ConvertBase
    {
        public PDFCompress(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }
        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var input = (PDFCompressTaskInput)iInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            var result = MethodResult.Success;
            try
            {
                if(input.CompressLevel == 0)
                {
                    // Overwrite is true, so an existing DestPath is replaced; this path never
                    // opens the PDF, so the password is not checked.
                    File.Copy(input.SourcePath, input.DestPath, true);
                }
                else
                {
                    // Example: level 80 recompresses images at quality 60, level 70 sets quality
                    // 60 with recompression off, and level 95 recompresses at 50.
                    bool compressImage = input.CompressLevel > 70;
                    int imageQuality = 70;
                    if (input.CompressLevel >= 90)
                        imageQuality = 50;
                    else if (input.CompressLevel >= 70)
                        imageQuality = 60;

                    // The using block disposes the document after the save, or when optimizing or
                    // saving throws.
                    using (var doc = new DraneZo.Document(input.SourcePath, input.Password))
                    {
                        OptimizationOptions optimizationOptions = new OptimizationOptions();
                        optimizationOptions.ImageCompressionOptions.CompressImages = compressImage;
                        optimizationOptions.ImageCompressionOptions.ImageQuality = imageQuality;
                        // These four clean-up options apply at every non-zero level, whatever the
                        // image settings are.
                        optimizationOptions.RemoveUnusedObjects = true;
                        optimizationOptions.RemoveUnusedStreams = true;
                        optimizationOptions.LinkDuplcateStreams = true;
                        optimizationOptions.AllowReusePageContent = true;
                        optimizationOptions.ImageCompressionOptions.Version = ImageCompressionVersion.New;
                        doc.OptimizeResources(optimizationOptions);
                        doc.Save(input.DestPath);
                        doc.FreeMemory();
                    }
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return result;
        }
    }
}
