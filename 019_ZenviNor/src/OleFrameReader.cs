/*
 * Renders an embedded OLE object from a CAD OLE2 frame into a raster image through COM and native
 * storage calls. ReadHeader must run first: it advances the shared position cursor past a 22-byte
 * header and stores the draw aspect and payload size that Render relies on. Render copies the
 * payload into global memory and wraps it as a lock-bytes storage. It loads the object, queries a
 * second interface, draws into the image's device handle and releases each COM object before
 * reporting a draw failure.
 */
using System;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class OleFrameReader
{
    /// <summary>
    /// Byte offset into frame.BinaryData; the read helpers advance it, and Render copies the
    /// payload from it.
    /// </summary>
    private int position;
    private int objectType;
    private short flags;
    private int drawAspect;
    private int dataSize;
    private CadOle2Frame frame;

    public OleFrameReader(CadOle2Frame cadOle2Frame)
    {
        this.frame = cadOle2Frame;
    }

    private short ReadInt16()
    {
        // BitConverter reads in the machine's byte order and throws if fewer than two bytes remain
        // at the cursor.
        var value = BitConverter.ToInt16(this.frame.BinaryData, this.position);
        this.position += 2;
        return value;
    }

    private int ReadInt32()
    {
        var value = BitConverter.ToInt32(this.frame.BinaryData, this.position);
        this.position += 4;
        return value;
    }

    public void ReadHeader()
    {
        // The first 32-bit value must equal 0x100; the second is skipped. Reads advance
        // 4+4+4+2+4+4 = 22 bytes.
        if (this.ReadInt32() != 0x100)
        {
            throw new Exception(ResourceStrings2.GetString(-923310827));
        }

        this.ReadInt32();
        this.objectType = this.ReadInt32();
        this.flags = this.ReadInt16();
        this.drawAspect = this.ReadInt32();
        this.dataSize = this.ReadInt32();
    }

    public void Render(RasterImage3 objectPainter)
    {
        byte[] data = this.frame.BinaryData;
        // Checks that the payload of dataSize bytes fits after the cursor before any native memory
        // is allocated.
        if (data == null || this.dataSize < 0 || this.position < 0 || this.position > data.Length ||
            this.dataSize > data.Length - this.position)
        {
            throw new Exception(ResourceStrings2.GetString(-923310827));
        }

        var mem = Marshal.AllocHGlobal(this.dataSize);
        if (mem.ToInt64() == 0)
        {
            throw new Exception(ResourceStrings2.GetString(-923310827));
        }

        var ptr = OleNativeMethods.GlobalLock(mem);
        if (ptr.ToInt64() == 0)
        {
            Marshal.FreeHGlobal(mem);
            throw new Exception(ResourceStrings2.GetString(-923310357));
        }

        Marshal.Copy(this.frame.BinaryData, this.position, ptr, this.dataSize);
        OleNativeMethods.GlobalUnlock(mem);
        ILockBytes comStreamObject;
        // With fDeleteOnRelease set to true, the lock-bytes object owns the memory once it is
        // created. That is why the memory is freed directly only when creation fails, and
        // otherwise releasing the COM object frees it.
        bool created = OleNativeMethods.CreateILockBytesOnHGlobal(mem, true, out comStreamObject) == 0;
        // StgIsStorageILockBytes returns zero only when the bytes hold a compound storage; any
        // other result rejects the payload.
        if (!created || OleNativeMethods.StgIsStorageILockBytes(comStreamObject) != 0)
        {
            if (created)
            {
                Marshal.ReleaseComObject(comStreamObject);
            }
            else
            {
                Marshal.FreeHGlobal(mem);
            }

            throw new Exception(ResourceStrings2.GetString(-923310386));
        }

        IStorage enhMetaFile;
        if (OleNativeMethods.StgOpenStorageOnILockBytes(comStreamObject, null, 0x12, new IntPtr(0), 0, out enhMetaFile) != 0)
        {
            Marshal.ReleaseComObject(comStreamObject);
            throw new Exception(ResourceStrings2.GetString(-923310386));
        }

        var refIid = new Guid(ResourceStrings2.GetString(-923310428));
        object item;
        if (OleNativeMethods.OleLoad(enhMetaFile, ref refIid, null, out item) != 0)
        {
            Marshal.ReleaseComObject(enhMetaFile);
            Marshal.ReleaseComObject(comStreamObject);
            throw new Exception(ResourceStrings2.GetString(-923310455));
        }

        IOleObjectHost disp = (IOleObjectHost)item;
        refIid = new Guid(ResourceStrings2.GetString(-923310485));
        IntPtr iid;
        // GetIUnknownForObject adds a reference, so it is released right after QueryInterface.
        // Likewise, the interface pointer is released once the runtime wrapper holds its own
        // reference.
        IntPtr unknown = Marshal.GetIUnknownForObject(disp);
        int queryResult = Marshal.QueryInterface(unknown, ref refIid, out iid);
        Marshal.Release(unknown);
        if (queryResult != 0)
        {
            Marshal.ReleaseComObject(disp);
            Marshal.ReleaseComObject(enhMetaFile);
            Marshal.ReleaseComObject(comStreamObject);
            throw new Exception(ResourceStrings2.GetString(-923310386));
        }

        var reinterpretedObject = (IViewDrawer)Marshal.GetObjectForIUnknown(iid);
        Marshal.Release(iid);
        IChangeNotifySink target;
        NativeRect bounds;
        bounds = new NativeRect();
        NativeRect rec;
        rec = new NativeRect();
        // Both rectangles span the full image, from (0,0) to its width and height.
        bounds.Bottom = rec.Bottom = objectPainter.GetHeight();
        bounds.Top = rec.Top = 0;
        bounds.Left = rec.Left = 0;
        bounds.Right = rec.Right = objectPainter.GetWidth();
        int result;
        using (RenderBridge masterMetafile = RenderBridge.FromHandle(objectPainter))
        {
            masterMetafile.SetPen(new StoreHandle(new FloatRect(0f, 0f, (float)objectPainter.GetWidth(), (float)objectPainter.GetHeight())));
            // Draws with the draw aspect read from the header into the device handle of the bridge
            // wrapped around the target image.
            result = reinterpretedObject.Invoke(this.drawAspect, -1, new IntPtr(0), new IntPtr(0), new IntPtr(0),
                masterMetafile.GetHandle(),
                ref bounds,
                ref rec,
                new IntPtr(0),
                0);
            masterMetafile.Release();
        }

        uint aspects;
        uint advise;
        // Takes back any advise sink that is still attached; if there is one, it is cleared by
        // binding null and then released.
        reinterpretedObject.Unbind(out aspects, out advise, out target);
        if (target != null)
        {
            reinterpretedObject.Bind(aspects, advise, null);
            Marshal.ReleaseComObject(target);
        }

        Marshal.ReleaseComObject(reinterpretedObject);
        Marshal.ReleaseComObject(disp);
        Marshal.ReleaseComObject(enhMetaFile);
        Marshal.ReleaseComObject(comStreamObject);
        // The draw result is checked only after every COM object has been released.
        if (result != 0)
        {
            throw new Exception(ResourceStrings2.GetString(-923310512));
        }
    }
}
