/// <summary>
/// A 32-bit-per-pixel raster backed by an int array, addressed row by row with the stride kept in
/// degree. For Rgb format, the storing methods force the top alpha byte to 0xFF. Fill premultiplies
/// colors for the premultiplied format. Opacity is computed lazily from the stored alpha. Row and
/// region methods move pixels between the strided array and packed managed arrays or unmanaged
/// memory, and rotation and flipping are handed to PixelTransforms.
/// </summary>
internal class PixelRaster : IndexedSegmentBase
{
    private bool isOpaque;
    /// <summary>
    /// Cache for IsOpaque, filled on the first call; no method here clears it.
    /// </summary>
    private bool isOpaqueComputed;
    private PixelFormat4 format;
    public PixelRaster(int width,int height,PixelFormat4 format=PixelFormat4.PremultipliedArgb):base(width,height)
    {
        if(format==PixelFormat4.Undefined)
        {
            throw new global::System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922958410),ResourceStrings2.GetString(-922958405));
        }
        // The product is taken in long so it cannot overflow; e.g. 50000 by 50000 is 2.5 billion,
        // above int.MaxValue, so it throws before allocating.
        if((long)width*(long)height>2147483647L)
        {
            throw new global::System.ArgumentException(string.Format(ResourceStrings2.GetString(-922958496),width,height));
        }
        // Rows are packed here, since the stride equals the width.
        degree=width;
        indices=new int[degree*height];
        this.format=format;
    }

    public PixelRaster(int width,int height,int stride,int[]data,PixelFormat4 format=PixelFormat4.PremultipliedArgb):base(width,height)
    {
        if(stride<width)
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-922958498));
        }
        if(data.Length<stride*height)
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-922958589));
        }
        if(format==PixelFormat4.Undefined)
        {
            throw new global::System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922958101), ResourceStrings2.GetString(-922958096));
        }
        degree=stride;
        // The caller's array becomes the backing store without a copy; for Rgb its elements are
        // changed in place.
        indices=ForceOpaqueAlpha(data,format);
        this.format=format;
    }

    public bool IsOpaque()
    {
        if(!isOpaqueComputed)
        {
            isOpaque=ComputeOpacity();
            isOpaqueComputed=true;
        }
        return isOpaque;
    }

    public PixelFormat4 GetFormat()
    {
        return format;
    }

    public override IndexedSegmentBase CreateWithIndices(int width,int height,int stride,int[]data)
    {
        return new PixelRaster(width,height,stride,data,format);
    }

    public override void Fill(byte alpha,byte red,byte green,byte blue)
    {
        // Rgb ignores the requested alpha.
        if(format==PixelFormat4.Rgb)
        {
            alpha=byte.MaxValue;
        }
        var color=ColorMath.ComposeArgb(alpha,red,green,blue);
        if (format == PixelFormat4.PremultipliedArgb)
        {
            color = ColorMath.PremultiplyArgb(color);
        }
        // Covers degree*height entries, so the padding past width in each row is filled too.
        for (int i = 0; i < degree * GetHeight(); i++)
        {
            indices[i] = color;
        }
    }

    public override void ReadPixel(int x,int y,Color3 color)
    {
        int index=ComputeIndex(x,y);
        color.SetArgb(indices[index]);
    }

    public override void WriteRun(int x,int y,Color3 color)
    {
        int index=ComputeIndex(x,y);
        // Rgb stores the color with alpha forced to 0xFF; other formats store ToArgb unchanged.
        int value=format==PixelFormat4.Rgb?(int)(color.ToArgb () | 4278190080L):color.ToArgb();
        indices[index]=value;
    }

    public override RasterCodec2 ApplyTransform(RotationAngle angle)
    {
        PixelRaster raster=this;
        return PixelTransforms.RotateRaster (raster , angle);
    }

    public override RasterCodec2 ApplyClip(FlipMode mode)
    {
        PixelRaster raster=this;
        return PixelTransforms.FlipRaster (raster , mode);
    }

    public override void ReadRow(int[]target)
    {
        int width=GetWidth ();
        int height=GetHeight ();
        // target receives the rows packed with no padding; e.g. with stride 12 and width 10, row 1
        // is read from index 12 and written at index 10.
        if(target.Length<width*height)
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-922958170));
        }
        for (int row=0; row<height; row++)
        {
            int start=ComputeIndex(0,row);
            global::System.Array.Copy(indices,start,target,row*width,width);
        }
    }

    public override void ReadColumn(int[]source)
    {
        int width=GetWidth ();
        int height=GetHeight ();
        if(source.Length<width*height)
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-922958170));
        }
        // The reverse of ReadRow: packed source rows go into the strided store; for Rgb, the
        // source array's alpha bytes are set in place first.
        ForceOpaqueAlpha(source,format);
        for (int row=0; row<height; row++)
        {
            int start=ComputeIndex(0,row);
            global::System.Array.Copy(source,row*width,indices,start,width);
        }
    }

    public override void CopyRegion(int x,int y,int count,global::System.IntPtr buffer,int offset)
    {
        if(x>=GetWidth ()||x<0)
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-923320733));
        }
        if(y>=GetHeight ()||y<0)
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-923301314));
        }
        // With the checks above, the run from x to x+count must lie within one row.
        if(x+count>GetWidth ())
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-923301025));
        }
        int start=ComputeIndex(x,y);
        // offset is added to the pointer in bytes, while count is in pixels.
        global::System.Runtime.InteropServices.Marshal.Copy(indices,start,new global::System.IntPtr(buffer.ToInt64()+offset),count);
    }

    /// <summary>
    /// The reverse of CopyRegion: reads count pixels from unmanaged memory into the store at (x,
    /// y).
    /// </summary>
    public override void CopyRegionTo(int x,int y,int count,global::System.IntPtr buffer,int offset)
    {
        if(x>=GetWidth ()||x<0)
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-923320733));
        }
        if(y>=GetHeight ()||y<0)
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-923301314));
        }
        if(x+count>GetWidth ())
        {
            throw new global::System.ArgumentException(ResourceStrings2.GetString(-923301025));
        }
        int start=ComputeIndex(x,y);
        if(format==PixelFormat4.Rgb)
        {
            for (int k=0; k<count; k++)
            {
                // Rgb reads each 4-byte pixel on its own so its alpha can be forced before
                // storing.
                uint pixel= (uint)global::System.Runtime.InteropServices.Marshal.ReadInt32(buffer,offset+k*4);
                pixel|=4278190080u;
                indices[start+k]=(int)pixel;
            }
        }
        else
        {
            global::System.Runtime.InteropServices.Marshal.Copy(new global::System.IntPtr(buffer.ToInt64()+offset),indices,start,count);
        }
    }

    internal override int ComputeIndex(int x,int y)
    {
        // e.g. with stride 12, (3, 2) maps to 27.
        return y*degree+x;
    }

    private bool ComputeOpacity()
    {
        if(format==PixelFormat4.Rgb)
        {
            return true;
        }
        int row,column,combined;
        int width=GetWidth ();
        int height=GetHeight ();
        // Starts with all bits set. ANDing every pixel leaves alpha 255 only if each pixel so far
        // had alpha 255; e.g. 0xFF and 0xFE give 0xFE. The check after each row stops at the first
        // row with a non-opaque pixel.
        combined=-1;
        for (row = 0; row<height; row++)
        {
            int start=ComputeIndex(0,row);
            for (column=0; column<width; column++)
            {
                combined&=indices[start+column];
            }
            if(255 != (uint)combined >> 24)
            {
                return false;
            }
        }
        return true;
    }

    private static int[] ForceOpaqueAlpha(int[]data, PixelFormat4 format)
    {
        // Other formats leave data untouched, and the same array is returned, not a copy.
        if(format==PixelFormat4.Rgb)
        {
            for (int i=0; i < data.Length; i++)
            {
                data[i]=(int)(data[i]| 4278190080L);
            }
        }
        return data;
    }
}
