/*
 * Records the watermark, background size and byte data that a state was built from, so that
 * HasChanged can later tell whether a given watermark or size differs from them. The constructor
 * keeps a Clone of the source and stores both size values, using zero when no BackgroundSize is
 * given. Position and length can be changed afterwards, while data is set only by the constructor.
 */
using GalnoRas.Watermark;

internal sealed class WatermarkState
{
    private readonly int backgroundHeight;

    private readonly int backgroundWidth;

    private readonly Watermark sourceSnapshot;

    private int position;

    private int length;

    private byte[] data;

    public WatermarkState(Watermark source, byte[] state, BackgroundSize thickness, int textRotationAngle, int textTransparency)
    {
        sourceSnapshot = source.Clone();
        SetData(state);
        if (thickness != null)
        {
            backgroundWidth = thickness.BackgroundWidth();
            backgroundHeight = thickness.BackgroundHeight();
        }
        else
        {
            backgroundWidth = 0;
            backgroundHeight = 0;
        }
        // The position slot is filled from textTransparency and the length slot from
        // textRotationAngle.
        SetPosition(textTransparency);
        SetLength(textRotationAngle);
    }

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int value)
    {
        position = value;
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    private void SetData(byte[] value)
    {
        data = value;
    }

    public bool HasChanged(Watermark source, BackgroundSize thickness)
    {
        // A null size compares as 0 by 0, matching the zeros the constructor stores for null, so
        // null followed by null counts as an unchanged size and the result rests on IsSameAs
        // alone.
        BackgroundSize obj = thickness ?? new BackgroundSize(0, 0);
        int num = backgroundWidth;
        int num2 = obj.BackgroundWidth();
        if (num == num2)
        {
            num = backgroundHeight;
            num2 = obj.BackgroundHeight();
            if (num == num2)
            {
                return !source.IsSameAs(sourceSnapshot);
            }
        }
        return true;
    }
}
