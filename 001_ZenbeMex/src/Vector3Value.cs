/// <summary>
/// Stores a three-component vector as three HalfFloat values, converting from and to float and
/// double vector types on the way in and out. Swizzle properties read and write the components in
/// permuted order. The vector round-trips three ways: through .NET serialization as three floats
/// under fixed keys, through BinaryReader/BinaryWriter in X, Y, Z order, and through a 6-byte array
/// of three 2-byte halves.
/// </summary>
[System.Serializable]
internal struct Vector3Value : System.Runtime.Serialization.ISerializable, System.IEquatable<Vector3Value> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public HalfFloat X;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public HalfFloat Y;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public HalfFloat Z;
    /// <summary>
    /// Sets all three components to the same value; the float overload below converts that value
    /// once per component.
    /// </summary>
    public Vector3Value(HalfFloat value) {
        X = value;
        Y = value;
        Z = value;
    }
    public Vector3Value(float value) {
        X = new HalfFloat(value);
        Y = new HalfFloat(value);
        Z = new HalfFloat(value);
    }
    public Vector3Value(HalfFloat x, HalfFloat y, HalfFloat z) {
        X = x;
        Y = y;
        Z = z;
    }
    public Vector3Value(float x, float y, float z) {
        X = new HalfFloat(x);
        Y = new HalfFloat(y);
        Z = new HalfFloat(z);
    }
    /// <summary>
    /// throwOnError is passed unchanged to each HalfFloat constructor. The overloads without it use
    /// HalfFloat's one-argument constructor.
    /// </summary>
    public Vector3Value(float x, float y, float z, bool throwOnError) {
        X = new HalfFloat(x, throwOnError);
        Y = new HalfFloat(y, throwOnError);
        Z = new HalfFloat(z, throwOnError);
    }
    [System.CLSCompliant(false)]
    public Vector3Value(Vector3Single vector) {
        X = new HalfFloat(vector.X);
        Y = new HalfFloat(vector.Y);
        Z = new HalfFloat(vector.Z);
    }
    [System.CLSCompliant(false)]
    public Vector3Value(Vector3Single vector, bool throwOnError) {
        X = new HalfFloat(vector.X, throwOnError);
        Y = new HalfFloat(vector.Y, throwOnError);
        Z = new HalfFloat(vector.Z, throwOnError);
    }
    /// <summary>
    /// The ref overloads read the referenced vector's components and do not write to it.
    /// </summary>
    public Vector3Value(ref Vector3Single vector) {
        X = new HalfFloat(vector.X);
        Y = new HalfFloat(vector.Y);
        Z = new HalfFloat(vector.Z);
    }
    [System.CLSCompliant(false)]
    public Vector3Value(ref Vector3Single vector, bool throwOnError) {
        X = new HalfFloat(vector.X, throwOnError);
        Y = new HalfFloat(vector.Y, throwOnError);
        Z = new HalfFloat(vector.Z, throwOnError);
    }
    [System.CLSCompliant(false)]
    public Vector3Value(Vector3Double vector) {
        X = new HalfFloat(vector.X);
        Y = new HalfFloat(vector.Y);
        Z = new HalfFloat(vector.Z);
    }
    [System.CLSCompliant(false)]
    public Vector3Value(Vector3Double vector, bool throwOnError) {
        X = new HalfFloat(vector.X, throwOnError);
        Y = new HalfFloat(vector.Y, throwOnError);
        Z = new HalfFloat(vector.Z, throwOnError);
    }
    [System.CLSCompliant(false)]
    public Vector3Value(ref Vector3Double vector) {
        X = new HalfFloat(vector.X);
        Y = new HalfFloat(vector.Y);
        Z = new HalfFloat(vector.Z);
    }
    [System.CLSCompliant(false)]
    public Vector3Value(ref Vector3Double vector, bool throwOnError) {
        X = new HalfFloat(vector.X, throwOnError);
        Y = new HalfFloat(vector.Y, throwOnError);
        Z = new HalfFloat(vector.Z, throwOnError);
    }
    /// <summary>
    /// Deserialization constructor: reads the three floats that GetObjectData stores under the same
    /// keys and converts each back to HalfFloat. A missing key makes SerializationInfo.GetSingle
    /// throw SerializationException.
    /// </summary>
    public Vector3Value(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
        X = new HalfFloat(info.GetSingle(StringTable.Get(1247031785)));
        Y = new HalfFloat(info.GetSingle(StringTable.Get(1247024385)));
        Z = new HalfFloat(info.GetSingle(StringTable.Get(1247024377)));
    }
    /// <summary>
    /// Three components at 2 bytes each; ToBytes allocates exactly this many.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int SizeInBytes = 6;
    /// <summary>
    /// Read once from the current culture when the type is initialized, so later culture changes
    /// don't alter what ToString uses.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static string listSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
    /// <summary>
    /// Each swizzle getter returns a new vector built from the named components, and its setter
    /// writes the value's components back in that order. With X=1, Y=2, Z=3, XZ reads (1, 3).
    /// Setting XZ to (7, 8) gives X=7 and Z=8, with Y untouched.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector2Value XY {
        get {
            return new Vector2Value(X, Y);
        }
        set {
            X = value.X;
            Y = value.Y;
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector2Value XZ {
        get {
            return new Vector2Value(X, Z);
        }
        set {
            X = value.X;
            Z = value.Y;
        }
    }
    /// <summary>
    /// Reversed pairs swap roles: YX reads (Y, X), and assigning (5, 6) stores 5 in Y and 6 in X.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector2Value YX {
        get {
            return new Vector2Value(Y, X);
        }
        set {
            Y = value.X;
            X = value.Y;
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector2Value YZ {
        get {
            return new Vector2Value(Y, Z);
        }
        set {
            Y = value.X;
            Z = value.Y;
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector2Value ZX {
        get {
            return new Vector2Value(Z, X);
        }
        set {
            Z = value.X;
            X = value.Y;
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector2Value ZY {
        get {
            return new Vector2Value(Z, Y);
        }
        set {
            Z = value.X;
            Y = value.Y;
        }
    }
    /// <summary>
    /// The three-component swizzles cover the five non-identity orderings. Each setter is the
    /// inverse of its getter, so writing back what was read leaves the vector unchanged.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector3Value XZY {
        get {
            return new Vector3Value(X, Z, Y);
        }
        set {
            X = value.X;
            Z = value.Y;
            Y = value.Z;
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector3Value YXZ {
        get {
            return new Vector3Value(Y, X, Z);
        }
        set {
            Y = value.X;
            X = value.Y;
            Z = value.Z;
        }
    }
    /// <summary>
    /// Example: X=1, Y=2, Z=3 reads YZX as (2, 3, 1). Assigning (a, b, c) stores a in Y, b in Z and
    /// c in X.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector3Value YZX {
        get {
            return new Vector3Value(Y, Z, X);
        }
        set {
            Y = value.X;
            Z = value.Y;
            X = value.Z;
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector3Value ZXY {
        get {
            return new Vector3Value(Z, X, Y);
        }
        set {
            Z = value.X;
            X = value.Y;
            Y = value.Z;
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Swizzle]
    public Vector3Value ZYX {
        get {
            return new Vector3Value(Z, Y, X);
        }
        set {
            Z = value.X;
            Y = value.Y;
            X = value.Z;
        }
    }
    public Vector3Single ToFloatVector() {
        return new Vector3Single((float)X, (float)Y, (float)Z);
    }
    public Vector3Double ToDoubleVector() {
        return new Vector3Double((double)X, (double)Y, (double)Z);
    }
    /// <summary>
    /// The conversions from float and double vectors use the constructors without throwOnError.
    /// </summary>
    public static explicit operator Vector3Value(Vector3Single vector) {
        return new Vector3Value(vector);
    }
    public static explicit operator Vector3Value(Vector3Double vector) {
        return new Vector3Value(vector);
    }
    /// <summary>
    /// Converts each component through HalfFloat.ToSingle.
    /// </summary>
    public static explicit operator Vector3Single(Vector3Value value) {
        return new Vector3Single(){X = value.X.ToSingle(), Y = value.Y.ToSingle(), Z = value.Z.ToSingle()};
    }
    public static explicit operator Vector3Double(Vector3Value value) {
        return new Vector3Double(){X = value.X.ToSingle(), Y = value.Y.ToSingle(), Z = value.Z.ToSingle()};
    }
    /// <summary>
    /// Stores the components as floats under the keys the deserialization constructor reads.
    /// </summary>
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
        info.AddValue(StringTable.Get(1247031785), (float)X);
        info.AddValue(StringTable.Get(1247024385), (float)Y);
        info.AddValue(StringTable.Get(1247024377), (float)Z);
    }
    /// <summary>
    /// Reads X, Y, then Z in place. This order must mirror WriteTo's for data to round-trip.
    /// </summary>
    public void ReadFrom(System.IO.BinaryReader reader) {
        X.Read(reader);
        Y.Read(reader);
        Z.Read(reader);
    }
    public void WriteTo(System.IO.BinaryWriter writer) {
        X.Write(writer);
        Y.Write(writer);
        Z.Write(writer);
    }
    /// <summary>
    /// Compares component by component with HalfFloat.Equals; all three must match.
    /// </summary>
    public bool Equals(Vector3Value other) {
        return X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z);
    }
    /// <summary>
    /// Formats through a table format string whose four arguments are the three component strings
    /// followed by the culture's list separator.
    /// </summary>
    public override string ToString() {
        return string.Format(StringTable.Get(1246008601), new object[]{X.ToString(), Y.ToString(), Z.ToString(), listSeparator});
    }
    /// <summary>
    /// Packs 2 bytes per component in X, Y, Z order: bytes 0–1 hold X, 2–3 hold Y and 4–5 hold Z.
    /// Each pair keeps the order HalfFloat.ToBytes returns.
    /// </summary>
    public static byte[] ToBytes(Vector3Value value) {
        byte[] result = new byte[SizeInBytes];
        byte[] part = HalfFloat.ToBytes(value.X);
        result[0] = part[0];
        result[1] = part[1];
        part = HalfFloat.ToBytes(value.Y);
        result[2] = part[0];
        result[3] = part[1];
        part = HalfFloat.ToBytes(value.Z);
        result[4] = part[0];
        result[5] = part[1];
        return result;
    }
    /// <summary>
    /// Reads the layout ToBytes writes: components come from startIndex, startIndex + 2 and
    /// startIndex + 4, so six bytes from startIndex are needed.
    /// </summary>
    public static Vector3Value FromBytes(byte[] data, int startIndex) {
        return new Vector3Value(){X = HalfFloat.FromBytes(data, startIndex), Y = HalfFloat.FromBytes(data, startIndex + 2), Z = HalfFloat.FromBytes(data, startIndex + 4)};
    }
}
