/*
 * Renders chosen pages of a spreadsheet workbook, a DraneZo document, a slide presentation or a
 * ZenbeMex document to PNG images in memory and passes the collected images to a composer that
 * returns one byte array. Each overload returns null when selectedPageNumbers is null or empty,
 * and the ZenbeMex overload also returns null when imageSaveOptions is null. Page images are
 * appended in the order of selectedPageNumbers, so the list handed on follows that order.
 */
using Aspose.Cells.Rendering;
using GalnoRas.Signature.Options;
using System.Collections.Generic;
using System.IO;

internal static class DocumentImageExporter
{
    internal static byte[] ExportImages(Aspose.Cells.Workbook workbook, ExportImageSaveOptions imageSaveOptions, List<int> selectedPageNumbers)
    {
        byte[] result = null;
        if (selectedPageNumbers != null && selectedPageNumbers.Count > 0)
        {
            List<IStreamBuffer> list = new List<IStreamBuffer>();
            // OnePagePerSheet and AllColumnsInOnePagePerSheet are off, so a sheet is cut into its
            // print pages instead of being drawn as one image; a sheet that prints on 3 pages adds
            // 3 images.
            ImageOrPrintOptions printingPageSetup = new ImageOrPrintOptions
            {
                ImageType = Aspose.Cells.Drawing.ImageType.Png,
                OnePagePerSheet = false,
                AllColumnsInOnePagePerSheet = false
            };
            for (int i = 0; i < selectedPageNumbers.Count; i++)
            {
                int index = selectedPageNumbers[i];
                // Here a page number selects a worksheet, counted from 1: number 2 renders
                // Worksheets[1] and all of that sheet's print pages.
                SheetRender sheetRender = new SheetRender(workbook.Worksheets[index - 1], printingPageSetup);
                for (int j = 0; j < sheetRender.PageCount; j++)
                {
                    IStreamBuffer pageImage = WorkbookPreviewRenderer.RenderPageToImage(sheetRender, j);
                    // Pages for which the renderer returns null are left out, so fewer images than
                    // the sheet's PageCount can be added.
                    if (pageImage != null)
                    {
                        list.Add(pageImage);
                    }
                }
            }

            result = PageImageComposer.ComposeImages(list, ImageFormatInfo.GetPng(), imageSaveOptions);
        }

        return result;
    }

    internal static byte[] ExportImages(DraneZo.Document document, ExportImageSaveOptions imageSaveOptions, List<int> selectedPageNumbers)
    {
        byte[] result = null;
        if (selectedPageNumbers != null && selectedPageNumbers.Count > 0)
        {
            List<IStreamBuffer> list = new List<IStreamBuffer>();
            for (int i = 0; i < selectedPageNumbers.Count; i++)
            {
                int index = selectedPageNumbers[i];
                // The number is passed to Pages as it stands, without the minus one used by the
                // other overloads.
                DraneZo.Page page = document.Pages[index];
                // A new PNG device at resolution 100 is made for each page, and each page is
                // written into its own memory stream, which is disposed at the end of the loop
                // iteration.
                DraneZo.Devices.PngDevice pngDevice = new DraneZo.Devices.PngDevice(new DraneZo.Devices.Resolution(100));
                using MemoryStream memoryStream = new MemoryStream();
                pngDevice.Process(page, memoryStream);
                list.Add(EngineFactory.CreateEngine(memoryStream));
            }

            result = PageImageComposer.ComposeImages(list, ImageFormatInfo.GetPng(), imageSaveOptions);
        }

        return result;
    }

    internal static byte[] ExportImages(Aspose.Slides.Presentation presentation, ExportImageSaveOptions imageSaveOptions, List<int> selectedPageNumbers)
    {
        byte[] result = null;
        if (selectedPageNumbers != null && selectedPageNumbers.Count > 0)
        {
            List<IStreamBuffer> list = new List<IStreamBuffer>();
            for (int i = 0; i < selectedPageNumbers.Count; i++)
            {
                int index = selectedPageNumbers[i];
                // Slides are counted from 1, and each thumbnail is taken at scale 1 in both
                // directions.
                IStreamBuffer item = new ImageWrapper2(presentation.Slides[index - 1].GetThumbnail(1f, 1f));
                list.Add(item);
            }

            result = PageImageComposer.ComposeImages(list, ImageFormatInfo.GetPng(), imageSaveOptions);
        }

        return result;
    }

    internal static byte[] ExportImages(ZenbeMex.Document document, ExportImageSaveOptions imageSaveOptions, List<int> selectedPageNumbers)
    {
        byte[] array = null;
        if (selectedPageNumbers != null && selectedPageNumbers.Count > 0)
        {
            if (imageSaveOptions != null)
            {
                ZenbeMex.SaveFormat saveFormat = ZenbeMex.SaveFormat.Png;
                List<IStreamBuffer> list = new List<IStreamBuffer>();
                for (int i = 0; i < selectedPageNumbers.Count; i++)
                {
                    int index = selectedPageNumbers[i];
                    using MemoryStream memoryStream = new MemoryStream();
                    ZenbeMex.Saving.ImageSaveOptions imageSaveOptions2 = new ZenbeMex.Saving.ImageSaveOptions(saveFormat);
                    // PageSet limits the save to the single page at zero-based index - 1, so each
                    // Save call writes one PNG page.
                    imageSaveOptions2.PageSet = new ZenbeMex.Saving.PageSet(index - 1);
                    ZenbeMex.Saving.ImageSaveOptions options = imageSaveOptions2;
                    document.Save(memoryStream, options);
                    list.Add(EngineFactory.CreateEngine(memoryStream));
                }

                // Unlike the other overloads, this one hands the images to PageImageExporter
                // instead of PageImageComposer.
                array = PageImageExporter.ExportImages(list, ImageFormatInfo.GetPng(), imageSaveOptions);
            }
        }

        return array;
    }
}
