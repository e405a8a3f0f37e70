/// <summary>
/// Color table holding a Color5 array and an integer version, which GetColorCount returns as its
/// count. Equals requires the same array reference, or both null, and the same version. GetHashCode
/// uses only the array's reference hash, so equal instances hash alike. GetData returns a new
/// instance over the same array with version 0.
/// </summary>
internal sealed class VersionedItems : ColorTableBase
{
    private int version;
    private Color5[] colors;

    public VersionedItems(Color5[] colors)
    {
        this.colors = colors;
    }

    public VersionedItems(Color5[] colors, int version)
    {
        this.colors = colors;
        this.version = version;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Color5[] GetColors()
    {
        return colors;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetColors(Color5[] colors)
    {
        this.colors = colors;
    }

    public override int GetColorCount()
    {
        return version;
    }

    public void SetVersion(int version)
    {
        this.version = version;
    }

    public override object GetData()
    {
        // The copy shares this array rather than copying it, and it uses the one-argument
        // constructor, so its version is 0.
        return new VersionedItems(colors);
    }

    public override int GetHashCode()
    {
        int prime = 31;
        int result = 1;
        result = prime * result + colors.GetHashCode();
        return result;
    }

    public override bool Equals(object obj)
    {
        if ((object)this == obj)
        {
            return true;
        }
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        VersionedItems other = (VersionedItems)obj;
        if (!object.Equals(colors, other.colors) || version != other.version)
        {
            return false;
        }
        return true;
    }
}
