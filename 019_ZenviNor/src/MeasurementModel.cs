/*
 * Holds scale, dpi and quality values and raises a change event only when a setter actually alters
 * one. FromSerialized reads the values from a resource block's children by key, and CreateRecord
 * or BuildRecord write them as a block whose three children use the same keys.
 */
using System;

[StringValue]
internal sealed class MeasurementModel : IScaleSettings
{
    private double scale;

    private int dpi;

    private int quality;

    private EventHandler valueChanged;

    internal void AddValueChangedHandler(EventHandler handler)
    {
        EventHandler current = valueChanged;
        EventHandler previous;
        // Lock-free add: if another thread changes the delegate between the read and the exchange,
        // the loop retries with the newer value.
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Combine(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref valueChanged, combined, previous);
        } while (!ReferenceEquals(current, previous));
    }

    internal void RemoveValueChangedHandler(EventHandler handler)
    {
        EventHandler current = valueChanged;
        EventHandler previous;
        do
        {
            previous = current;
            // Removing a handler that was never added leaves the list as it was.
            EventHandler remaining = (EventHandler)Delegate.Remove(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref valueChanged, remaining, previous);
        } while (!ReferenceEquals(current, previous));
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        // Changes under 0.0001 are ignored; from 0, setting 0.00005 keeps 0 and raises no event.
        if (Math.Abs(scale - value) < 0.0001d)
        {
            return;
        }

        scale = value;
        OnValueChanged();
    }

    public int GetDpi()
    {
        return dpi;
    }

    public void SetDpi(int value)
    {
        if (dpi == value)
        {
            return;
        }

        dpi = value;
        OnValueChanged();
    }

    public int GetQuality()
    {
        return quality;
    }

    public void SetQuality(int value)
    {
        if (quality == value)
        {
            return;
        }

        quality = value;
        OnValueChanged();
    }

    public static MeasurementModel FromSerialized(PsdResourceBlock block)
    {
        MeasurementModel model = new MeasurementModel();
        // Children with other keys are skipped; a known key whose child has a different record
        // type throws InvalidCastException.
        for (int index = 0; index < block.GetChildren().Length; index++)
        {
            ContainerSegment child = block.GetChildren()[index];
            string key = child.GetHeader().GetString2();
            if (key == ResourceStrings2.GetString(-923792663))
            {
                ParameterRecord scaleRecord = (ParameterRecord)child;
                // The setters fire events here, but the fresh model has no handlers yet.
                model.SetScale(scaleRecord.GetWidth());
            }
            else if (key == ResourceStrings2.GetString(-923793142))
            {
                IntegerRecord dpiRecord = (IntegerRecord)child;
                model.SetDpi(dpiRecord.GetValue());
            }
            else if (key == ResourceStrings2.GetString(-923793121))
            {
                IntegerRecord qualityRecord = (IntegerRecord)child;
                model.SetQuality(qualityRecord.GetValue());
            }
        }

        return model;
    }

    public static ContainerSegment CreateRecord(double scale, int dpi, int quality)
    {
        CadName className = new CadName(ResourceStrings2.GetString(-923793114));
        CadName classId = new CadName(ResourceStrings2.GetString(-923792668));
        string displayName = ResourceStrings2.GetString(-923292694);

        ParameterRecord scaleRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792663)));
        // Scale is stored with a percent unit; FromSerialized reads only its width back.
        scaleRecord.SetCurve(MeasureUnit.Percent);
        scaleRecord.SetWidth(scale);

        IntegerRecord dpiRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923793142)));
        dpiRecord.SetValue(dpi);

        IntegerRecord qualityRecord = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923793121)));
        qualityRecord.SetValue(quality);

        // Children go in scale, dpi, quality order under the same keys FromSerialized looks up.
        return new PsdResourceBlock(className, classId, displayName, new ContainerSegment[] { scaleRecord, dpiRecord, qualityRecord });
    }

    public ContainerSegment BuildRecord()
    {
        return CreateRecord(GetScale(), GetDpi(), GetQuality());
    }

    private void OnValueChanged()
    {
        // Copying the delegate first means a handler removed on another thread cannot leave a null
        // to invoke.
        EventHandler handler = valueChanged;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }
}
