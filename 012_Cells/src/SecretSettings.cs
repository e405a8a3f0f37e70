/// <summary>
/// Holds key-derivation parameters plus an Options bitmask recording which values were set through
/// their setters. Each setter stores its value and ORs in a distinct flag. CopyFrom and Matches
/// cover every field, flags included.
/// </summary>
internal sealed class SecretSettings {
  internal KeyAlgorithm Algorithm;

  internal int Iterations;

  internal int KeyLength;

  internal int Rounds;

  internal int Parallelism;

  internal int MemoryCost;

  /// <summary>
  /// Flag bits: 1 algorithm, 2 iterations, 4 key length, 8 rounds, 16 parallelism, 32 memory cost.
  /// </summary>
  internal byte Options;

  internal SecretSettings() {
    Algorithm = KeyAlgorithm.Default;
    // These defaults set no flags, so HasOption(2) stays false until SetIterations runs.
    Iterations = 100000;
  }

  internal void CopyFrom(SecretSettings data) {
    Algorithm = data.Algorithm;
    KeyLength = data.KeyLength;
    Iterations = data.Iterations;
    Rounds = data.Rounds;
    Parallelism = data.Parallelism;
    MemoryCost = data.MemoryCost;
    Options = data.Options;
  }

  /// <summary>
  /// Flags count too: two instances both holding 100000 iterations differ if only one called
  /// SetIterations.
  /// </summary>
  internal bool Matches(SecretSettings a) {
    SecretSettings b = this;
    if (!(b.Algorithm == a.Algorithm)) return false;
    if (!(b.KeyLength == a.KeyLength)) return false;
    if (!(Iterations == a.Iterations)) return false;
    if (!(Rounds == a.Rounds)) return false;
    if (!(Parallelism == a.Parallelism)) return false;
    if (!(MemoryCost == a.MemoryCost)) return false;
    if (!(Options == a.Options)) return false;
    return true;
  }

  internal KeyAlgorithm GetAlgorithm() {
    return Algorithm;
  }

  internal void SetAlgorithm(KeyAlgorithm value) {
    Algorithm = value;
    AddOption(1);
  }

  /// <summary>
  /// Leaves Algorithm and Iterations unchanged and zeroes the other numbers and all flags.
  /// </summary>
  internal void Reset(KeyAlgorithm value) {
    int zero = 0;
    ClearOptions();
    Rounds = Parallelism = MemoryCost = zero;
    KeyLength = zero;
  }

  internal int GetIterations() {
    return Iterations;
  }

  internal void SetIterations(int value) {
    Iterations = value;
    AddOption(2);
  }

  internal int GetKeyLength() {
    return KeyLength;
  }

  internal void SetKeyLength(int value) {
    KeyLength = value;
    AddOption(4);
  }

  internal int GetRounds() {
    return Rounds;
  }

  internal void SetRounds(int value) {
    Rounds = value;
    AddOption(8);
  }

  internal int GetParallelism() {
    return Parallelism;
  }

  internal void SetParallelism(int value) {
    Parallelism = value;
    AddOption(16);
  }

  internal int GetMemoryCost() {
    return MemoryCost;
  }

  internal void SetMemoryCost(int value) {
    MemoryCost = value;
    AddOption(32);
  }

  internal bool HasOption(int prop) {
    // True if any bit of prop is set, so HasOption(6) is true when only key length was set.
    return (Options & prop) != 0;
  }

  internal void AddOption(int prop) {
    // The cast keeps only the low 8 bits, so AddOption(256) changes nothing.
    Options |= (byte)prop;
  }

  internal void ClearOptions() {
    Options = (byte)0;
  }
}
