/// <summary>
/// Stores values under an int key derived from a byte array plus an optional crop rectangle. Get,
/// Set and Contains all compute that key through GetKey, which reuses a per-array hash remembered
/// in blobHashes; GetByIndex and Count read the underlying list directly.
/// </summary>
internal sealed class HashKeyedCache<TValue>
{
    /// <summary>
    /// Keyed by array reference, since no comparer is given, so two arrays with equal bytes are
    /// hashed and stored separately.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<byte[], int> blobHashes = new System.Collections.Generic.Dictionary<byte[], int>();
    private readonly IndexedList2<TValue> items = new IndexedList2<TValue>();

    public TValue Get(byte[] data, CropRectangle crop) => this.items[this.GetKey(data, crop)];

    public TValue GetByIndex(int index) => this.items.afnu(index);

    public void Set(byte[] data, CropRectangle crop, TValue value) => this.items[this.GetKey(data, crop)] = value;

    public bool Contains(byte[] data, CropRectangle crop) => this.items.afnr(this.GetKey(data, crop));

    private int GetKey(byte[] data, CropRectangle crop) => HashKeyedCache<TValue>.CombineHash(this.GetBlobHash(data), crop);

    private int GetBlobHash(byte[] data)
    {
        if (this.blobHashes.ContainsKey(data))
            return this.blobHashes[data];
        int hash = HashKeyedCache<TValue>.ComputeHash(data);
        this.blobHashes[data] = hash;
        return hash;
    }

    private static int ComputeHash(byte[] data) => BlobHasher.fbyj(data).GetHashCode();

    /// <summary>
    /// Multiplication binds before XOR, so the key is (hash * 397) ^ cropHash; a null crop or one
    /// failing HasPositive contributes 0, e.g. a blob hash of 2 gives 794.
    /// </summary>
    private static int CombineHash(int hash, CropRectangle crop) => hash * 397 ^ (crop != null && crop.HasPositive() ? crop.GetHashCode() : 0);

    public int Count() => this.items.afoc();
}
