/// <summary>
/// Holds the counters, limit and small short tables of one modelling state, with helpers to merge,
/// copy, reset and flatten it. The constructor allocates a 16-entry row and byte array, a 16 by 16
/// tableB and an 8 by 16 tableA. Reset later zeroes these arrays in place. Add and CopyFrom touch
/// only the four sums, the mask and the limit; flags, count, bytes, row and tables are left as they
/// are.
/// </summary>
internal sealed class ModelState
{
    private long sumA;
    
    private long sumB;
    
    private long sumC;
    
    private long sumD;
    
    private long limit;
    
    private int flags;
    
    private byte[] bytes;
    
    private int count;
    
    private int mask;
    
    private short[][] tableA;
    
    private short[][] tableB;
    
    private short[] row;
    
    public ModelState() {
        this.Initialize();
    }
    
    public long GetSumA() {
        return this.sumA;
    }
    
    public void SetSumA(long value) {
        this.sumA = value;
    }
    
    public long GetSumB() {
        return this.sumB;
    }
    
    public void SetSumB(long value) {
        this.sumB = value;
    }
    
    public long GetSumC() {
        return this.sumC;
    }
    
    public void SetSumC(long value) {
        this.sumC = value;
    }
    
    public long GetSumD() {
        return this.sumD;
    }
    
    public void SetSumD(long value) {
        this.sumD = value;
    }
    
    public long GetLimit() {
        return this.limit;
    }
    
    public void SetLimit(long value) {
        this.limit = value;
    }
    
    public int GetFlags() {
        return this.flags;
    }
    
    public void SetFlags(int value) {
        this.flags = value;
    }
    
    public byte[] GetBytes() {
        return this.bytes;
    }
    
    public void SetBytes(byte[] value) {
        this.bytes = value;
    }
    
    public int GetCount() {
        return this.count;
    }
    
    public void SetCount(int value) {
        this.count = value;
    }
    
    public int GetMask() {
        return this.mask;
    }
    
    public void SetMask(int value) {
        this.mask = value;
    }
    
    public short[][] GetTableA() {
        return this.tableA;
    }
    
    public void SetTableA(short[][] value) {
        this.tableA = value;
    }
    
    public short[][] GetTableB() {
        return this.tableB;
    }
    
    public void SetTableB(short[][] value) {
        this.tableB = value;
    }
    
    public short[] GetRow() {
        return this.row;
    }
    
    public void SetRow(short[] value) {
        this.row = value;
    }
    
    /// <summary>
    /// Merges another state in: the four sums and the limit are added, and the masks are combined
    /// with bitwise OR, e.g. masks 0b0101 and 0b0011 give 0b0111.
    /// </summary>
    public void Add(ModelState other) {
        this.SetSumA(this.GetSumA() + other.GetSumA());
        this.SetSumB(this.GetSumB() + other.GetSumB());
        this.SetSumD(this.GetSumD() + other.GetSumD());
        this.SetSumC(this.GetSumC() + other.GetSumC());
        this.SetMask(this.GetMask() | other.GetMask());
        this.SetLimit(this.GetLimit() + other.GetLimit());
    }
    
    /// <summary>
    /// Overwrites the same six values that Add merges; other must not be null.
    /// </summary>
    public void CopyFrom(ModelState other) {
        this.SetSumA(other.GetSumA());
        this.SetSumB(other.GetSumB());
        this.SetSumD(other.GetSumD());
        this.SetSumC(other.GetSumC());
        this.SetMask(other.GetMask());
        this.SetLimit(other.GetLimit());
    }
    
    /// <summary>
    /// Sizes the result as row count times the length of row 0, so every row must be as long as the
    /// first; the allocated 8 by 16 table yields 128 entries, row 0 first.
    /// </summary>
    public short[] FlattenTableA() {
        short[] result = new short[this.GetTableA().Length * this.GetTableA()[0].Length];
        int index = 0;
        for (int i = 0; i < this.GetTableA().Length; i++) {
            for (int j = 0; j < this.GetTableA()[i].Length; j++) {
                result[index] = this.GetTableA()[i][j];
                index++;
            }
        }
        return result;
    }
    
    public short[] FlattenTableB() {
        short[] result = new short[this.GetTableB().Length * this.GetTableB()[0].Length];
        int index = 0;
        for (int i = 0; i < this.GetTableB().Length; i++) {
            for (int j = 0; j < this.GetTableB()[i].Length; j++) {
                result[index] = this.GetTableB()[i][j];
                index++;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Reads values in the row-major order FlattenTableA writes, so a flattened array restores the
    /// table exactly; values needs at least as many entries as the table holds (128 as allocated)
    /// or indexing throws.
    /// </summary>
    public void UnflattenTableA(short[] values) {
        int index = 0;
        for (int i = 0; i < this.GetTableA().Length; i++) {
            for (int j = 0; j < this.GetTableA()[i].Length; j++) {
                this.GetTableA()[i][j] = values[index];
                index++;
            }
        }
    }
    
    public void UnflattenTableB(short[] values) {
        int index = 0;
        for (int i = 0; i < this.GetTableB().Length; i++) {
            for (int j = 0; j < this.GetTableB()[i].Length; j++) {
                this.GetTableB()[i][j] = values[index];
                index++;
            }
        }
    }
    
    /// <summary>
    /// Example: sumD 2, sumC 3, factor 10, sumA 1 and sumB 1 give 5 times 10 plus 256 times 2,
    /// which is 562.
    /// </summary>
    public void UpdateLimit(int factor) {
        this.SetLimit((this.GetSumD() + this.GetSumC()) * factor + (256L) * (this.GetSumA() + this.GetSumB()));
    }
    
    /// <summary>
    /// Zeroes the existing arrays instead of replacing them, so array references already handed out
    /// by the getters stay valid; the limit returns to the same starting value the constructor
    /// sets.
    /// </summary>
    public void Reset() {
        this.SetSumA(0);
        this.SetSumB(0);
        this.SetSumD(0);
        this.SetSumC(0);
        this.SetMask(0);
        this.SetLimit(36028797018963967);
        this.SetFlags(0);
        this.SetCount(0);
        // The loop bounds are fixed at 16 and 8 to match AllocateTables; arrays swapped in through
        // the setters must be at least that large.
        for (int i = 0; i < 16; i++) {
            this.GetRow()[i] = 0;
            this.GetBytes()[i] = 0;
            for (int j = 0; j < 16; j++) {
                this.GetTableB()[i][j] = 0;
            }
        }
        for (int i = 0; i < 8; i++) {
            for (int j = 0; j < 16; j++) {
                this.GetTableA()[i][j] = 0;
            }
        }
    }
    
    /// <summary>
    /// Sets the same scalar start values as Reset, then allocates the arrays that Reset later
    /// clears.
    /// </summary>
    private void Initialize() {
        this.SetSumA(0);
        this.SetSumB(0);
        this.SetSumD(0);
        this.SetSumC(0);
        this.SetMask(0);
        this.SetLimit(36028797018963967);
        this.SetFlags(0);
        this.SetCount(0);
        this.AllocateTables();
    }
    
    private void AllocateTables() {
        this.SetRow(new short[16]);
        this.SetTableB(new short[16][]);
        for (int i = 0; i < this.GetTableB().Length; i++) {
            this.GetTableB()[i] = new short[16];
        }
        this.SetTableA(new short[8][]);
        for (int i = 0; i < this.GetTableA().Length; i++) {
            this.GetTableA()[i] = new short[16];
        }
        this.SetBytes(new byte[16]);
    }
}
