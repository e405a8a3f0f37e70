/*
 * Opens a PDF with its password, decodes the watermark file as an image, and for each listed page
 * adds one watermark artifact with the requested opacity, rotation and offsets, then saves to
 * DestPath. The command chooses where the artifact content comes from: the watermark image at its
 * pixel size, or a form made from a page added to the document. No progress is reported;
 * exceptions become Fail.
 */
using DraneZo;
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DorroNix.JConvert
{
    public class PDFAddWatermark : ConvertBase
    {
        public PDFAddWatermark(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr) { }
        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var input = (PDFAddWatermarkTaskInput)iInput;
            errorInfo = string.Empty;
            string destFile = input.DestPath;
            var result = MethodResult.Success;
            try
            {
                using (var doc = new DraneZo.Document(input.SourcePath, input.Password))
                {
                    // The file is opened and decoded for both commands, so an unreadable image
                    // fails even a stamp task.
                    using (FileStream fs = new FileStream(input.WaterMarkPath, FileMode.Open))
                    {
                        using (System.Drawing.Image watermarkImage = System.Drawing.Image.FromStream(fs))
                        {
                            switch (cmd)
                            {
                                case JCmdType.WATERMARK_ADD_IMAGE:
                                    {
                                        // Image.FromStream has read the stream, so it is rewound
                                        // before the same stream becomes the PDF image's source.
                                        fs.Position = 0;
                                        DraneZo.Image pdfImage = new DraneZo.Image
                                        {
                                            FixWidth = watermarkImage.Width,
                                            FixHeight = watermarkImage.Height,
                                            ImageStream = fs
                                        };

                                        // The same pdfImage object is the content of every page's
                                        // artifact.
                                        foreach (int page in input.Pages)
                                        {
                                            DraneZo.Page pdfPage = doc.Pages[page];
                                            // The form's bounding box covers the whole page, with
                                            // width and height truncated to whole numbers.
                                            DraneZo.Artifact firstWatermarkArtifact = new DraneZo.Artifact
                                            {
                                                ArtifactFormXObject = new DraneZo.FormXObject { Content = pdfImage, FormType = 1, BBox = new DraneZo.Rectangle(0, 0, (int)pdfPage.Width, (int)pdfPage.Height) },
                                                ArtifactType = DraneZo.ArtifactType.Watermark,
                                                Opacity = input.Opacity,
                                                Rotate = input.Rotate
                                            };
                                            // Every page receives the same list of offsets.
                                            GeneratorWaterPosList(ref firstWatermarkArtifact, input.WaterPos);
                                            pdfPage.Artifacts.Add(firstWatermarkArtifact);
                                        }
                                        break;
                                    }
                                case JCmdType.WATERMARK_ADD_STAMP:
                                    {
                                        foreach (int page in input.Pages)
                                        {
                                            DraneZo.Page pdfPage = doc.Pages[page];
                                            DraneZo.Artifact firstWatermarkArtifact = new DraneZo.Artifact
                                            {
                                                ArtifactFormXObject = doc.Pages.Add().ToForm(),
                                                ArtifactType = DraneZo.ArtifactType.Watermark,
                                                Opacity = input.Opacity,
                                                Rotate = input.Rotate
                                            };
                                            GeneratorWaterPosList(ref firstWatermarkArtifact, input.WaterPos);
                                            pdfPage.Artifacts.Add(firstWatermarkArtifact);
                                        }
                                        break;
                                    }
                            }
                            // Save runs inside the FileStream block, so the watermark stream is
                            // still open while the document is written. Any other command reaches
                            // this point too and saves the document unchanged.
                            doc.Save(input.DestPath);
                            doc.FreeMemory();
                            doc.Close();
                        }
                        fs.Close();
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

        /// <summary>
        /// Adds one OffsetPosition per list entry in order; a null list throws, and Process reports
        /// Fail.
        /// </summary>
        private void GeneratorWaterPosList(ref DraneZo.Artifact firstWatermarkArtifact, List<PDFWaterPos> waterPos)
        {
            for (var i = 0; i < waterPos.Count; i++)
                firstWatermarkArtifact.ArtifactPositionList.Add(new OffsetPosition
                {
                    YOffset = waterPos[i].Y,
                    XOffset = waterPos[i].X,
                });
        }
    }
}
