/// <summary>
/// Models a rotate-world-transform record. Its tag is set at construction, the rotated state is
/// stored as flag index 13 in the base flags, and the angle is a float. Equality, hashing and text
/// all combine the base class result with the angle.
/// </summary>
internal sealed class WorldRotation : AttributeBase2 {
    private float rotationAngle;
    internal WorldRotation() {
        SetTag(EmfPlusRecordType.EmfPlusRotateWorldTransform);
    }
    internal bool IsRotated() {
        return HasFlag(13);
    }
    internal void SetRotated(bool value) {
        SetFlag(13, value);
    }
    internal float RotationAngle() {
        return rotationAngle;
    }
    internal void SetRotationAngle(float value) {
        rotationAngle = value;
    }
    protected bool SameRotation(WorldRotation other) {
        if (AreEqual(other)) {
            // float.Equals treats two NaN values as equal, unlike ==, so records with NaN angles
            // can still compare equal.
            return RotationAngle().Equals(other.RotationAngle());
        }
        return false;
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        // Only an identical runtime type is equal, so a derived instance never equals a base
        // instance.
        if (obj.GetType() != GetType()) {
            return false;
        }
        return SameRotation((WorldRotation)obj);
    }
    public override int GetHashCode() {
        // The base hash times 397 is combined by XOR with the angle's hash.
        int hash = base.GetHashCode() * 397;
        return hash ^ RotationAngle().GetHashCode();
    }
    public override string ToString() {
        string format = ResourceStrings2.GetString(-922809257);
        return string.Format(format, base.ToString(), IsRotated(), RotationAngle());
    }
    internal override int GetBodySize() {
        // 4 is the size in bytes of one float, the type of the angle field.
        return 4;
    }
}
