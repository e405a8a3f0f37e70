/// <summary>
/// Accumulates colour samples as channel sums plus a count and reports their average as an ARGB
/// value with alpha 255. Equality, hashing and ordering look only at the sample count, and
/// CompareTo puts keys with more samples first. GetBucketIndex is a separate static helper that
/// packs a colour into an 18-bit index.
/// </summary>
internal sealed class ColorKey : System.IEquatable<ColorKey>,
                                 System.IComparable<ColorKey>
{
    private int count;
    private int alphaSum;
    private int redSum;
    private int greenSum;
    private int blueSum;

    public ColorKey(Color2 color)
    {
        this.Add(color);
    }

    public ColorKey(int alpha,
                    int red,
                    int green,
                    int blue)
    {
        this.Add(alpha,
                 red,
                 green,
                 blue);
    }

    public int ToArgb()
    {
        // count is at least one because both constructors add a sample, e.g. samples (10,20,30)
        // and (20,40,50) average to (15,30,40), giving 0xFF0F1E28.
        int samples = count;
        int red = this.redSum / samples;
        int green = this.greenSum / samples;
        int blue = this.blueSum / samples;

        if (red < 0)
            red = 0;
        else if (red > 255)
            red = 255;

        if (green < 0)
            green = 0;
        else if (green > 255)
            green = 255;

        if (blue < 0)
            blue = 0;
        else if (blue > 255)
            blue = 255;

        return -16777216 | red << 16 | green << 8 | blue;
    }

    public static int GetBucketIndex(int red,
                                     int green,
                                     int blue)
    {
        // For inputs 0..255 this keeps the top six bits of each channel, e.g. (255,128,4) gives
        // 63, 32, 1 and index 63*4096 + 32*64 + 1 = 260097.
        int redBucket = red >> 2;
        int greenBucket = green >> 2;
        int blueBucket = blue >> 2;

        return (redBucket << 12) + (greenBucket << 6) + blueBucket;
    }

    public void Add(Color2 color)
    {
        this.redSum += color.R2();
        this.blueSum += color.B2();
        this.greenSum += color.G2();
        count++;
    }

    public void Add(int alpha,
                    int red,
                    int green,
                    int blue)
    {
        this.alphaSum += alpha;
        this.redSum += red;
        this.greenSum += green;
        this.blueSum += blue;
        count++;
    }

    public override int GetHashCode()
    {
        return -count;
    }

    public override bool Equals(object other)
    {
        return Equals(other as ColorKey);
    }

    public bool Equals(ColorKey other)
    {
        return other != null && ((object)this == (object)other || GetHashCode() == other.GetHashCode());
    }

    public int CompareTo(ColorKey other)
    {
        return GetHashCode() - other.GetHashCode();
    }
}
