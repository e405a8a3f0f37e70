/// <summary>
/// Folds a value into a running hash by rotating the hash left five bits, adding the unrotated
/// hash, then XORing the value. For example, hash 1 and value 0 give 32 + 1 = 33. Seed is drawn
/// from a new Guid when the class initializes, so it differs between processes.
/// </summary>
internal static class HashCombiner {
	public static readonly int Seed=System.Guid.NewGuid().GetHashCode();
	public static int CombineHash(int hash, int value) {
		uint rotated=(uint)(hash<<5|(int)((uint)hash>>27));
		return (int)rotated+hash^value;
	}
}
