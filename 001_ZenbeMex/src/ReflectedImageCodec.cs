/*
 * The static constructor loads an assembly by name and caches the types it needs. Any failure
 * there becomes an OldImageException, which the runtime reports as a type initialization failure
 * on first use of the class. DecodeBitmap copies the input into a seekable stream, loads the
 * external image, and has it write its pixels straight into a locked 32-bit premultiplied ARGB
 * Bitmap. EncodeBitmap draws a Bitmap onto memory shared with an external object, then saves that
 * object to the stream. Each external object is disposed in a finally block.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

using PixelFormat = System.Drawing.Imaging.PixelFormat;

/// <summary>
/// Decodes and encodes bitmaps through an image library that is loaded at runtime
/// and accessed via reflection only.
/// </summary>
static internal class ReflectedImageCodec
{
    private static Assembly externalLib;
    private static Type image;
    private static Type bitmap;
    private static Type size;
    private static Type status;
    private static Type rectangle;
    private static Type graphics;
    private static Type imageFormat;

    static ReflectedImageCodec()
    {
        LoadTypes();
    }

    private static void LoadTypes()
    {
        try
        {
            externalLib = Assembly.Load(StringTable.GetString(1247143525));
            image = externalLib.GetType(StringTable.GetString(1247143509));
            graphics = externalLib.GetType(StringTable.GetString(1247143485));
            bitmap = externalLib.GetType(StringTable.GetString(1247143460));
            status = externalLib.GetType(StringTable.GetString(1247143424));
            size = externalLib.GetType(StringTable.GetString(1247143394));
            rectangle = externalLib.GetType(StringTable.GetString(1247143460));
            imageFormat = externalLib.GetType(StringTable.GetString(1247143363));
        }
        catch
        {
            throw new OldImageException(StringTable.GetString(1247143334));
        }
    }

    static internal Bitmap DecodeBitmap(Stream st)
    {
        object externalImage = null;

        try
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Copies the bytes from st's current position onward and rewinds, so the loader
                // gets a seekable stream that starts at 0.
                st.CopyTo(ms);
                ms.Seek(0, SeekOrigin.Begin);

                externalImage = LoadImage(ms);
                return ToBitmap(externalImage);
            }
        }
        finally
        {
            // Runs even when loading or conversion throws. Dispose ignores null and objects that
            // are not IDisposable.
            Dispose(externalImage);
        }
    }

    static internal void EncodeBitmap(Bitmap imageToSave, Stream stream)
    {
        object externalImage = null;

        try
        {
            externalImage = FromBitmap(imageToSave);
            Save(externalImage, stream);
        }
        finally
        {
            Dispose(externalImage);
        }
    }

    private static void Dispose(object obj)
    {
        IDisposable disposable = obj as IDisposable;
        if (disposable != null)
            disposable.Dispose();
    }

    private static object LoadImage(Stream stream)
    {
        MethodInfo icf = image.GetMethod(StringTable.GetString(1247143178), new Type[] { typeof(Stream) });
        // A null target is how a static method is invoked through reflection.
        return icf.Invoke(null, new object[] { stream });
    }

    private static Bitmap ToBitmap(object externalImage)
    {
        PropertyInfo sizeProp;
        PropertyInfo widthProp;
        PropertyInfo heightProp;

        sizeProp = image.GetProperty(StringTable.GetString(1247143173));
        object externalSize = sizeProp.GetValue(externalImage, null);

        widthProp = rectangle.GetProperty(StringTable.GetString(1247143154));
        int width = (int) widthProp.GetValue(externalSize, null);

        heightProp = rectangle.GetProperty(StringTable.GetString(1247143150));
        int height = (int) heightProp.GetValue(externalSize, null);

        // The native bitmap gets the external image's dimensions and is locked for writing, so the
        // external call below can fill its pixels directly through Scan0.
        Bitmap nativeImage = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
        BitmapData nativeImageData = nativeImage.LockBits(new Rectangle(0, 0, width, height),
            ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);

        try
        {
            MethodInfo lbmf = image.GetMethod(StringTable.GetString(1247143129), new Type[] { bitmap, typeof(IntPtr), size });
            object externalOffset = Activator.CreateInstance(size, new object[] { 0 });
            object externalBitmap = Activator.CreateInstance(bitmap, new object[] { width, height });

            object result = lbmf.Invoke(externalImage, new object[] { externalBitmap, nativeImageData.Scan0, externalOffset });

            // The success member of the status enum is parsed by name and compared as an int with
            // the call's result. Any other result disposes the native bitmap, and the method
            // returns null.
            int success = (int) Enum.Parse(status, StringTable.GetString(1247143113));

            if ((int) result != success)
            {
                nativeImage.Dispose();
                nativeImage = null;
            }
        }
        finally
        {
            // When the bitmap was disposed on failure, nativeImage is null and unlocking is
            // skipped.
            if (nativeImage != null)
                nativeImage.UnlockBits(nativeImageData);
        }

        return nativeImage;
    }

    private static object FromBitmap(Bitmap nativeImage)
    {
        PropertyInfo strideProp;

        object externalBitmap = Activator.CreateInstance(bitmap, new object[] { nativeImage.Width, nativeImage.Height });
        object externalGraphics = Activator.CreateInstance(graphics, new object[] { externalBitmap });

        try
        {
            strideProp = rectangle.GetProperty(StringTable.GetString(1247143099));
            // The external buffer's stride and Scan0 let tmpBitmap wrap that memory, so drawing
            // into it fills the external image without a separate copy.
            int stride = (int) strideProp.GetValue(externalBitmap, null);

            IntPtr scan0 = (IntPtr) graphics.GetMethod(StringTable.GetString(1247143129), Type.EmptyTypes).Invoke(externalGraphics, null);

            Bitmap tmpBitmap = new Bitmap(nativeImage.Width, nativeImage.Height, stride, PixelFormat.Format32bppPArgb, scan0);

            try
            {
                using (Graphics g = Graphics.FromImage(tmpBitmap))
                {
                    // Clearing to transparent first leaves any area the source does not cover
                    // transparent instead of holding the buffer's previous contents.
                    g.Clear(Color.Transparent);
                    g.DrawImageUnscaled(nativeImage, 0, 0);
                }
            }
            finally
            {
                // Disposing tmpBitmap releases only the wrapper; the external objects it drew into
                // stay alive and are returned.
                tmpBitmap.Dispose();
            }
        }
        catch
        {
            // On failure the caller never receives the graphics object, so it is disposed here
            // before rethrowing. On success EncodeBitmap disposes it after saving.
            Dispose(externalGraphics);
            throw;
        }

        return externalGraphics;
    }

    private static void Save(object image, Stream stream)
    {
        object format = Enum.Parse(imageFormat, StringTable.GetString(1247143092));
        MethodInfo save = graphics.GetMethod(StringTable.GetString(1247143073), new Type[] { typeof(Stream), imageFormat, typeof(int) });
        // The format is an external enum member parsed by name, and 100 is passed as the method's
        // third, integer argument.
        save.Invoke(image, new object[] { stream, format, 100 });
    }
}
