/// <summary>
/// Static byte and array helpers: pattern search, exact and tolerant comparison, ceiling division,
/// trimming at a NUL, and random integers drawn from a given generator.
/// </summary>
internal sealed class ByteUtils {
private static readonly object syncRoot = new object();

private static readonly System.Collections.Generic.Dictionary<object, string> nameCache = new System.Collections.Generic.Dictionary<object, string>();

/// <summary>
/// A single shared instance, handed out by GetRandom.
/// </summary>
private static System.Random random = new System.Random();

internal static System.Random GetRandom() {
return random;
}

public static bool Is64Bit() {
// True when a native pointer is 8 bytes wide.
return System.Runtime.InteropServices.Marshal.SizeOf(typeof(nint)) == 8;
}

/// <summary>
/// Cuts the string at its first NUL, so "ab\0c" gives "ab"; a string with no NUL comes back
/// unchanged.
/// </summary>
public static string TrimAtNull(string text) {
int index = text.IndexOf('\0');
if (index >= 0) {
return text.Substring(0, index);
}
return text;
}

/// <summary>
/// Returns the first index at or after start where length bytes of pattern, taken from
/// patternStart, appear in source, or -1 if there is none. Arguments out of range throw before any
/// search.
/// </summary>
public static int FindBytes(byte[] source, int start, byte[] pattern, int patternStart, int length) {
if (source == null || source.Length == 0) {
throw new InvalidRegionException(ResourceStrings2.GetString(-923700554));
}
if (pattern == null || pattern.Length == 0) {
throw new InvalidRegionException(ResourceStrings2.GetString(-923700630));
}
if (patternStart < 0 || patternStart >= pattern.Length) {
throw new InvalidRegionException(ResourceStrings2.GetString(-923700703));
}
if (start < 0 || start >= source.Length) {
throw new InvalidRegionException(ResourceStrings2.GetString(-923700250));
}
if (length <= 0 || length > pattern.Length - patternStart) {
throw new InvalidRegionException(ResourceStrings2.GetString(-923700261));
}
int sourceLength = source.Length;
int position = start;
while (position < sourceLength) {
int matchStart = position;
int matched = 0;
for (;matched < length && (position < sourceLength && source[position] == pattern[patternStart + matched]);position++, matched++) {
}
if (matched == length) {
return matchStart;
}
// After a partial match, the search restarts one byte past the previous start, so overlapping
// candidates are not skipped.
position = matchStart + 1;
}
return -1;
}

public static bool BytesEqual(byte[] first, byte[] second) {
if (first.Length != second.Length) {
return false;
}
for (int length = first.Length, index = 0;index < length;index++) {
if (first[index] != second[index]) {
return false;
}
}
return true;
}

/// <summary>
/// True when every byte pair in the two ranges differs by no more than tolerance; for example, 10
/// and 12 pass with a tolerance of 2.
/// </summary>
public static bool BytesApproxEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int length, int tolerance) {
if (firstOffset + length > first.Length) {
throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923700404));
}
if (secondOffset + length > second.Length) {
throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923700480));
}
for (int index = 0;index < length;index++) {
if (System.Math.Abs(first[firstOffset + index] - second[secondOffset + index]) > tolerance) {
return false;
}
}
return true;
}

/// <summary>
/// Same test as BytesApproxEqual on lists, but with no range checks, so indexing past the end
/// throws from the list itself.
/// </summary>
public static bool ListBytesApproxEqual(System.Collections.Generic.IList<byte> first, int firstOffset, System.Collections.Generic.IList<byte> second, int secondOffset, int length, int tolerance) {
_ = first.Count;
_ = second.Count;
for (int index = 0;index < length;index++) {
if (System.Math.Abs(first[firstOffset + index] - second[secondOffset + index]) > tolerance) {
return false;
}
}
return true;
}

/// <summary>
/// Ceiling of value / divisor, with a result of at least 1: 10 and 3 give 4, while 3 and 3 give 1,
/// as do 0 and 5 or any divisor of 0 or less.
/// </summary>
public static long CeilDivide(long value, int divisor) {
long result = 1L;
if (divisor > 0) {
if (value > divisor) {
result = value % divisor != 0L ? value / divisor + 1L : value / divisor;
}
}
return result;
}

/// <summary>
/// Result is in [min, max) and min is never negative. The fraction comes from the top 53 of 64
/// random bits scaled by 2^53.
/// </summary>
public static int NextRandomInt(int min, int max, System.Security.Cryptography.RandomNumberGenerator rng) {
if (max < min) {
throw new System.ArgumentException(ResourceStrings2.GetString(-923700029));
}
if (min < 0) {
throw new System.ArgumentException(ResourceStrings2.GetString(-923700008));
}
// An empty range returns min without drawing any bytes.
if (min == max) {
return min;
}
byte[] bytes = new byte[8];
rng.GetBytes(bytes);
double fraction = (System.BitConverter.ToUInt64(bytes, 0) >> 11) / 9007199254740992.0;
int range = max - min;
// Fraction 0.37 over a range of 10 gives 3, plus min.
return (int)(fraction * range) + min;
}
}
