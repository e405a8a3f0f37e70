/*
 * Turns drawing files into PNG images. RenderToPng loads one file through SvgRenderer, draws it at
 * its own rounded size onto a transparent bitmap, and saves it under its own name with the
 * extension text swapped. RenderDirectory gathers matching files with CollectFiles and calls
 * RenderToPng on each, mirroring the source folder layout under the output directory. ReadAllBytes
 * supplies file contents when the byte-loading path is chosen.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Drawing.Imaging;

internal sealed class ImageExporter
{
    public static void RenderToPng(string sourcePath, string outputDir, bool reserved1, bool reserved2, bool fromBytes)
    {
        Console.WriteLine(StringPool.Lookup(-188260782) + sourcePath);
        Bitmap bitmap = null;
        Graphics graphics = null;
        try
        {
            SizedBlock block;
            // fromBytes chooses between reading the file into an array here and letting the
            // renderer open the path itself; both paths pass a 1 by 1 size.
            if (fromBytes)
            {
                byte[] array = ReadAllBytes(sourcePath);
                block = new SvgRenderer().LoadFromBytes(array, new Size(1, 1));
            }
            else
            {
                block = new SvgRenderer().LoadFromFile(sourcePath, true, new Size(1, 1));
            }
            // The bitmap takes the rounded width and height of the loaded block, so the image
            // matches the content's own size.
            int width = block.RoundedWidth();
            int height = block.RoundedHeight();
            bitmap = new Bitmap(width, height);
            graphics = Graphics.FromImage(bitmap);
            // The bitmap starts fully transparent, so areas the drawing leaves untouched stay
            // see-through in the PNG. Pixel page units make one drawing unit equal one bitmap
            // pixel.
            graphics.Clear(Color.Transparent);
            graphics.PageUnit = GraphicsUnit.Pixel;
            new ContainerShape(new FontFallbackResolver()).BeginWithGraphics(block, graphics);
            string filename = string.Empty;
            if (string.IsNullOrEmpty(outputDir))
            {
                // Every occurrence of the extension text in the file name is replaced, not only the one
                // at the end.
                filename = Path.Combine(Path.GetDirectoryName(sourcePath), Path.GetFileName(sourcePath).Replace(StringPool.Lookup(-187720634), StringPool.Lookup(-187705033)));
            }
            else
            {
                filename = Path.Combine(outputDir, Path.GetFileName(sourcePath).Replace(StringPool.Lookup(-187720634), StringPool.Lookup(-187705033)));
                // Creates the output folder and any missing parent folders. Nothing is created
                // when the image is saved beside the source.
                Directory.CreateDirectory(Path.GetDirectoryName(filename));
            }
            bitmap.Save(filename, ImageFormat.Png);
        }
        finally
        {
            // The Graphics is disposed before the bitmap it draws on. Each is checked for null
            // because a failure can occur before either one is created.
            if (graphics != null)
            {
                graphics.Dispose();
            }
            if (bitmap != null)
            {
                bitmap.Dispose();
            }
        }
    }

    public static void RenderDirectory(string sourceDir, string outputDir, bool reserved1, bool reserved2, bool fromBytes)
    {
        ArrayList arrayList = new ArrayList();
        // Collects only files whose lowercased extension equals the pooled extension text,
        // searching subfolders as well.
        ImageExporter.CollectFiles(sourceDir, StringPool.Lookup(-187720634), true, arrayList);
        foreach (string text in arrayList)
        {
            string targetDir = string.Empty;
            // A null or empty outputDir leaves targetDir empty.
            if (!string.IsNullOrEmpty(outputDir))
            {
                // Maps each file into the output tree by text replacement: with sourceDir src and
                // outputDir out, src/a/b.f becomes out/a/b.f, whose folder is used. Every
                // occurrence of sourceDir in the path is replaced.
                targetDir = Path.GetDirectoryName(text.Replace(sourceDir, outputDir));
            }
            ImageExporter.RenderToPng(text, targetDir, reserved1, reserved2, fromBytes);
        }
    }

    public static void CollectFiles(string directory, string extension, bool recursive, ArrayList result)
    {
        // A directory that does not exist adds nothing and raises no error.
        if (Directory.Exists(directory))
        {
            string[] files = Directory.GetFiles(directory);
            string[] array = files;
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                // extension must already be lowercase and include the leading dot, because
                // Path.GetExtension returns the dot and only the file's side is lowercased.
                if (extension == Path.GetExtension(text).ToLower())
                {
                    result.Add(text);
                }
            }
            // A directory's own files are added before those of its subdirectories, depth first.
            if (recursive)
            {
                string[] directories = Directory.GetDirectories(directory);
                string[] array2 = directories;
                for (int j = 0; j < array2.Length; j++)
                {
                    string subDirectory = array2[j];
                    ImageExporter.CollectFiles(subDirectory, extension, true, result);
                }
            }
        }
    }

    public static byte[] ReadAllBytes(string path)
    {
        using (FileStream fileStream = File.OpenRead(path))
        {
            int remaining = (int)fileStream.Length;
            int offset = 0;
            byte[] array = new byte[remaining];
            // Read may return fewer bytes than asked for, so the loop repeats until the buffer is
            // full. A zero return ends the loop and leaves any unread tail as zeros.
            while (remaining > 0)
            {
                int read = fileStream.Read(array, offset, remaining);
                if (read == 0)
                {
                    break;
                }
                offset += read;
                remaining -= read;
            }
            return array;
        }
    }
}
