/*
 * Holds one gradient transparency stop (opacity, location and median point location) and raises a
 * change event only when a property really changes. ParseDescriptor builds a stop from a
 * descriptor's Opct, Lctn and MdpA items, ignores other keys, and assigns each value through the
 * property setters. Handlers are added and removed with lock-free compare-and-swap loops.
 */
using System;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

internal sealed class TransparencyPointReader : IGradientTransparencyPoint
{
    private double opacity;
    private int location;
    private int medianPointLocation;
    private EventHandler changed;

    internal void AddChangedHandler(EventHandler value)
    {
        // Retries the combine until no other thread has replaced the handler list between the read
        // and CompareExchange.
        EventHandler handler = this.changed;
        EventHandler comparand;
        do
        {
            comparand = handler;
            EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
            handler = System.Threading.Interlocked.CompareExchange(ref this.changed, value2, comparand);
        }
        while (handler != comparand);
    }

    internal void RemoveChangedHandler(EventHandler value)
    {
        // Uses the same retry loop with Delegate.Remove; removing a handler that was never added
        // leaves the list as it was.
        EventHandler handler = this.changed;
        EventHandler comparand;
        do
        {
            comparand = handler;
            EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
            handler = System.Threading.Interlocked.CompareExchange(ref this.changed, value2, comparand);
        }
        while (handler != comparand);
    }

    public double Opacity
    {
        get
        {
            return this.opacity;
        }

        set
        {
            // Changes smaller than 0.0001 are ignored and raise no event.
            if (Math.Abs(this.opacity - value) < 0.0001)
            {
                return;
            }

            this.opacity = value;
            this.OnChanged();
        }
    }

    public int Location
    {
        get
        {
            return this.location;
        }

        set
        {
            if (this.location == value)
            {
                return;
            }

            this.location = value;
            this.OnChanged();
        }
    }

    public int MedianPointLocation
    {
        get
        {
            return this.medianPointLocation;
        }

        set
        {
            if (this.medianPointLocation == value)
            {
                return;
            }

            this.medianPointLocation = value;
            this.OnChanged();
        }
    }

    public static TransparencyPointReader ParseDescriptor(DescriptorStructure descriptorStructure)
    {
        TransparencyPointReader point = new TransparencyPointReader();

        // A new point has no handlers, so parsing raises no events; keys missing from the
        // descriptor leave their values at 0.
        for (int j = 0; j < descriptorStructure.Structures.Length; j++)
        {
            OSTypeStructure value = descriptorStructure.Structures[j];
            string fullNameOfClass = value.KeyName.ClassName;
            switch (fullNameOfClass)
            {
                case "Opct":
                    // These casts throw InvalidCastException when an item under these keys has a
                    // different structure type.
                    UnitStructure opacity = (UnitStructure)value;
                    point.Opacity = opacity.Value;
                    break;
                case "Lctn":
                    IntegerStructure type = (IntegerStructure)value;
                    point.Location = type.Value;
                    break;
                case "MdpA":
                    IntegerStructure width = (IntegerStructure)value;
                    point.MedianPointLocation = width.Value;
                    break;
            }
        }

        return point;
    }

    private void OnChanged()
    {
        // The handler is copied to a local first, so a concurrent removal between the null check
        // and the call cannot leave it null.
        EventHandler handler = this.changed;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }
}
