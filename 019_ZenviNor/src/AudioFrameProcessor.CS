using System;

#pragma warning disable
internal sealed class AudioFrameProcessor : DocumentTableBase
#pragma warning restore
{
    private int lastEndCap = 0;
    private int lastCustomEndCap = 0;
    private float lastMiterLimit = 10f;
    private int lastDashStyle = 0;
    private float[] lastDashPattern = new float[0];
    private int currentPatternIndex = -1;
    private float[][] patterns = new float[8][];
    private int patternCount = 0;

#pragma warning disable
    public AudioFrameProcessor(IRenderContext context) : base(context)
    {
    }
    public void ProcessFrame(PenSettings settings, bool applyPath)
    {
        sourceDocument.GetTable().SelectPath(settings.GetPath(), applyPath);
        var okb1 = new IndexedColorSetting();
        if ((int)settings.GetEndCap() != this.lastEndCap)
        {
            ChannelMode2 capMode = this.MapEndCap((int)settings.GetEndCap());
            okb1.SetFillType(CodeMapping2.GetForward(capMode));
            okb1.IsEnabled = true;
            this.lastEndCap = (int)settings.GetEndCap();
        }
        if ((int)settings.GetCustomEndCap() != this.lastCustomEndCap)
        {
            EncodedName capName = this.MapCustomEndCap((int)settings.GetCustomEndCap());
            okb1.SetColorModel(OffsetTables.GetPrimaryOffset(capName));
            okb1.IsEnabled = true;
            this.lastCustomEndCap = (int)settings.GetCustomEndCap();
        }
        if (settings.GetMiterLimit() != this.lastMiterLimit)
        {
            okb1.SetScale(settings.GetMiterLimit());
            okb1.IsEnabled = true;
            this.lastMiterLimit = settings.GetMiterLimit();
        }
        if (okb1.IsEnabled)
        {
            itemCache.Write(okb1);
        }
        float num = this.ComputeScale(settings.GetWidth());
        if ((int)settings.GetDashStyle() != this.lastDashStyle || !this.PatternsEqual(settings.GetDashPattern(), this.lastDashPattern))
        {
            float[] num2 = this.NormalizePattern(settings.GetDashPattern());
            int num3 = this.FindPattern(settings.GetDashPattern());
            if (num3 == -1)
            {
                var ablo1 = new LevelValuesOption();
                ablo1.SetValues(num2);
                ablo1.SetLevel(this.patternCount + 1);
                ablo1.IsEnabled = true;
                itemCache.Write(ablo1);
                num3 = this.patternCount;
                this.patternCount++;
                if (this.patternCount == 8)
                {
                    this.patternCount = 0;
                }
            }
            if (num3 != this.currentPatternIndex)
            {
                float num4 = this.ScaledSum(settings.GetDashPattern(), num);
                var vxs1 = new SlotParameter();
                vxs1.SetSlot(num3 + 1);
                vxs1.SetWeight(num4);
                vxs1.SetFlag(1);
                vxs1.IsEnabled = true;
                itemCache.Write(vxs1);
                this.currentPatternIndex = num3;
            }
        }
        this.PublishLevel(num);
    }
    public float ComputeScale(float width)
    {
        float factor = Math.Abs(sourceDocument.GetFooter().GetScaleX().GetValue() * sourceDocument.GetFooter().GetScaleY().GetValue());
        return LayoutMath.PointsToMillimeters(LayoutMath.ApplyTwentyFourPercent(width * factor / 0.75f));
    }
    public void PublishLevel(float weight)
    {
        var udb1 = new PenSetting();
        udb1.SetWeight(weight);
        udb1.SetLevel((int)sourceDocument.GetPen().GetLevel());
        udb1.IsEnabled = true;
        itemCache.Write(udb1);
    }
    public void ResetState(bool reset)
    {
    }
    private ChannelMode2 MapEndCap(int a)
    {
        if (a == 2 || a == 18)
        {
            return ChannelMode2.Round;
        }
        if (a == 1 || a == 17)
        {
            return ChannelMode2.Square;
        }
        if (a == 3)
        {
            return ChannelMode2.Triangle;
        }
        return ChannelMode2.Flat;
    }
    private EncodedName MapCustomEndCap(int a)
    {
        if (a == 1)
        {
            return EncodedName.Arrow;
        }
        if (a == 2)
        {
            return EncodedName.Diamond;
        }
        return EncodedName.None;
    }
    private bool PatternsEqual(float[] o1, float[] o2)
    {
        return ArrayHelpers3.ArrayEquals(o1, o2);
    }
    private float[] NormalizePattern(float[] f)
    {
        float num = Sum(f);
        int num2 = f.Length;
        if (num2 > 20)
        {
            num2 = 20;
        }
        var array = new float[num2];
        for (int i = 0; i < num2; i++)
        {
            float num3 = f[i];
            array[i] = num3 / num * 100f;
        }
        return array;
    }
    private int FindPattern(float[] bp)
    {
        for (int i = 0; i < this.patternCount; i++)
        {
            float[] array = this.patterns[i];
            if (array == null)
            {
                break;
            }
            if (this.PatternsEqual(array, bp))
            {
                return i;
            }
        }
        return -1;
    }
    private float Sum(float[] t)
    {
        float num = 0f;
        foreach (float num2 in t)
        {
            num += num2;
        }
        return num;
    }
    private float ScaledSum(float[] f, float v)
    {
        return this.Sum(f) * v;
    }
#pragma warning restore
}
