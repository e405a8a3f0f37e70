/*
 * Converts one Office file, named by the first argument, into output files and then deletes the
 * source file. The output goes into a folder derived from the file name, inside the directory
 * given by the second argument. The extension picks the branch: Word files go through
 * ZenbeMex.Document to one PNG of the first page, Excel files through Aspose.Cells to one PNG of
 * the first sheet, and PowerPoint files through Aspose.Slides to a PDF. Missing arguments or a
 * missing source return before anything is created, and an exception in any branch returns at
 * once.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Drawing;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using DraneZo;
using Aspose.Slides;
using Aspose.Slides.Pptx;


namespace ConsoleApplication1
{
    class Program
    {


        static void Main(string[] args)
        {

            for (int i = 0; i < args.Length; i++)
            {
                Console.WriteLine(args[i]);
            }

            string path = args.Length > 0 ? args[0] : null;
            string imagePath = args.Length > 1 ? args[1] : null;



            // Both arguments are required; with fewer than two the method returns without printing
            // more or touching the disk.
            if (path == null || imagePath == null)
            {
                return;
            }
            else
            {
                if (!System.IO.File.Exists(path))
                {
                    return;
                }
            }


            string fileExt = System.IO.Path.GetExtension(path);
            Console.WriteLine(fileExt);

            // Folder name is the file name after the last backslash plus "image", e.g.
            // C:\in\a.docx gives "a.docximage". Paths using only forward slashes keep their full
            // text, less a root that holds a drive colon.
            string imageFolderName = string.Format("{0}image", path.Substring(path.LastIndexOf('\\') + 1));
            string root = Path.GetPathRoot(imageFolderName);
            if (root.IndexOf(':') >= 0)
            {
                imageFolderName = imageFolderName.Substring(root.Length);
            }

            // Takes the text from the first dot anywhere in the full path, so "C:\in\a.docx" gives
            // ".docx" but "C:\v1.2\a.docx" gives ".2\a.docx"; the value is only printed.
            int firstDot = path.IndexOf('.');
            string image_Format = string.Format("{0}", firstDot >= 0 ? path.Substring(firstDot) : "");
            Console.WriteLine(image_Format);

            // With "D:\out" and "C:\in\a.docx" this gives "D:\out/a.docximage", and the file names
            // built later add a backslash, e.g. "D:\out/a.docximage\1.Png".
            imagePath += "/" + imageFolderName;

            if (!Directory.Exists(imagePath))
            {
                Directory.CreateDirectory(imagePath);
            }



            // The string switch is case-sensitive, so ".DOCX" matches no case; nothing is written,
            // but the source is still deleted at the end.
            switch (fileExt)
            {
                case ".doc":
                case ".docx":
                    #region doc
                    try
                    {

                        // Load the document.
                        ZenbeMex.Document doc = new ZenbeMex.Document(path);


                        ImageSaveOptions imgOptions =
                                    new ImageSaveOptions(ZenbeMex.SaveFormat.Png);
                        imgOptions.JpegQuality = 100;    //图像的质量。   	 
                        imgOptions.Resolution = 100f;
                        imgOptions.PrettyFormat = true;
                        imgOptions.UseAntiAliasing = true;

                        // The loop runs once, so only page index 0 is saved; a larger bound would
                        // write 2.Png, 3.Png and so on.
                        for (int i = 0; i < 1; i++)
                        {
                            // Select a single page.
                            imgOptions.PageIndex = i;

                            // The extension is the enum name, so the first page becomes "1.Png".
                            string name = string.Format("{0}\\{1}.{2}", imagePath, i + 1, imgOptions.SaveFormat);
                            doc.Save(name, imgOptions);


                        }


                    }
                    catch (Exception e)
                    {
                        return;
                    }
                    #endregion

                    break;

                case ".xls":
                case ".xlsx":
                    #region xls

                    try
                    {

                        // In the first step, you should create a workbook object and load your Excel file like this:
                        Workbook book = new Workbook(path);


                        // Only worksheet 0 is rendered; with OnePagePerSheet the whole sheet lands
                        // on one image, so page 0 of the SheetRender holds all of it.
                        for (int i = 0; i < 1; i++)
                        {
                            // In the next step, you should create an instance of the worksheet class that represets the sheet with number 1:
                            Worksheet sheet = book.Worksheets[i];
                            // Specify ImageOrPrintOptions.
                            ImageOrPrintOptions imgOptions = new ImageOrPrintOptions();
                            imgOptions.ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
                            imgOptions.OnePagePerSheet = true;//只显示sheet1
                            imgOptions.PrintingPage = PrintingPageType.IgnoreBlank;//忽略空白页
                            imgOptions.Quality = 100;//质量

                            // Render the worksheet to image with certain image options.
                            SheetRender sr = new SheetRender(sheet, imgOptions);

                            for (int z = 0; z < 1; z++)
                            {
                                // The file number is z + 1 + i, which is 1 for the single sheet
                                // and page rendered here.
                                sr.ToImage(z, string.Format("{0}\\{1}.{2}", imagePath, z + 1 + i, imgOptions.ImageFormat));
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        return;
                    }
                    #endregion
                    break;

                case ".ppt":
                    #region ppt
                    try
                    {
                        // Old .ppt files load through Presentation, while .pptx uses
                        // PresentationEx; both write "1.pdf" into the folder instead of images.
                        Presentation pres = new Presentation(path);
                        string fileName = string.Format("{0}\\{1}.{2}", imagePath, 1, "pdf");
                        pres.Save(fileName, Aspose.Slides.Export.SaveFormat.Pdf);

                        // The saved PDF is reopened as a DraneZo.Document, and that object is not
                        // used further here.
                        DraneZo.Document document = new DraneZo.Document(fileName);

                    }
                    catch (Exception e)
                    {
                        return;
                    }
                    #endregion
                    break;

                case ".pptx":
                    #region pptx
                    try
                    {
                        PresentationEx pres = new PresentationEx(path);
                        string fileName = string.Format("{0}\\{1}.{2}", imagePath, 1, "pdf");
                        pres.Save(fileName, Aspose.Slides.Export.SaveFormat.Pdf);
                    }
                    catch (Exception e)
                    {
                        return;
                    }
                    #endregion
                    break;

                // PDF input produces no output and goes straight on to the deletion below.
                case ".pdf":
                    break;

            }


            // Reached only when no branch caught an exception, so a failed conversion leaves the
            // source file in place.
            File.Delete(path);

        }
    }
}
