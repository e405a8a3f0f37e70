/// <summary>
/// Stores bounds plus horizontal and vertical resolution, and its size values depend on a
/// large-format flag kept at index 14 through ayyn and ayyp. The sizes are 16 and 28 when the flag
/// is set, and 24 and 36 when it is clear. Each size setter accepts only the value that matches the
/// current flag and throws InvalidDataException for anything else, so the flag must be set before
/// sizes are assigned.
/// </summary>
sealed class VersionedResolutionRecord : ShapeBase3 {
    ZenviNor.RectangleF bounds;
    float horizontalResolution;
    float verticalResolution;
    public override int GetSizeForVersion() {
        int a = 0;
        if (IsLargeFormat()) {
            a = 16;
        }
        else {
            a = 24;
        }

        return a;
    }
    public override void SetSizeForVersion(int a) {
        // Only 16 with the flag set or 24 with it clear is accepted. For example, 24 with the flag
        // set falls through to the throw, and the message ends with the rejected value.
        if (IsLargeFormat() && a == 16) {
            base.SetExtendedSize(a);
            return;
        }

        if ((IsLargeFormat() == false) && a == 24) {
            base.SetExtendedSize(a);
            return;
        }

        throw new System.IO.InvalidDataException(ResourceStrings2.GetString(-923686090) + a.ToString());
    }
    public bool IsLargeFormat() {
        // SetLargeFormat writes the same index 14, so changing it changes which sizes both setters
        // accept.
        return ayyn(14);
    }
    public void SetLargeFormat(bool a) {
        ayyp(14, a);
    }
    public byte GetFlags() {
        return ayyo();
    }
    public void SetFlags(byte a) {
        ayyq(a);
    }
    public override int GetExtendedSize() {
        int a = 0;
        if (IsLargeFormat()) {
            a = 28;
        }
        else {
            a = 36;
        }

        return a;
    }
    public override void SetExtendedSize(int a) {
        // The valid pair here is 28 or 36, and unlike SetSizeForVersion the exception message does
        // not include the rejected value.
        if (IsLargeFormat() && a == 28) {
            base.SetExtendedSize(a);
            return;
        }

        if ((IsLargeFormat() == false) && a == 36) {
            base.SetExtendedSize(a);
            return;
        }

        throw new System.IO.InvalidDataException(ResourceStrings2.GetString(-923352641));
    }
    public float GetHorizontalResolution() {
        return horizontalResolution;
    }
    public void SetHorizontalResolution(float a) {
        horizontalResolution = a;
    }
    public float GetVerticalResolution() {
        return verticalResolution;
    }
    public void SetVerticalResolution(float a) {
        verticalResolution = a;
    }
    public ZenviNor.RectangleF GetBounds() {
        return bounds;
    }
    public void SetBounds(ZenviNor.RectangleF a) {
        bounds = a;
    }
}
