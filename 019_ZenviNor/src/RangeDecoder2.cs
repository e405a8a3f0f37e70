/// <summary>
/// Decodes binary decisions from a byte span with an adaptive arithmetic decoder whose per-context
/// states are TreeNode12 entries. A caller fills models (ResetModels, CopyModel), calls Initialize
/// with the data and span, then calls DecodeBit repeatedly. Each call narrows range and code
/// against the current model, may replace that model with its left or right successor, and
/// renormalises using bits that ByteIn supplies.
/// </summary>
internal sealed class RangeDecoder2
{
    
    private static readonly TreeNode12[] stateTable;
    
    private uint range;
    
    private uint position;
    
    private uint code;
    
    private uint bitsLeft;
    
    private TreeNode12 currentModel;
    
    private uint endPosition;
    
    private System.Collections.Generic.IList<byte> input;
    
    private TreeNode12[] models;
    
    private int modelIndex;
    
    public uint GetRange() {
        return this.range;
    }
    
    public void SetRange(uint value) {
        this.range = value;
    }
    
    public uint GetPosition() {
        return this.position;
    }
    
    public void SetPosition(uint value) {
        this.position = value;
    }
    
    public uint GetCode() {
        return this.code;
    }
    
    public void SetCode(uint value) {
        this.code = value;
    }
    
    public uint GetBitsLeft() {
        return this.bitsLeft;
    }
    
    public void SetBitsLeft(uint value) {
        this.bitsLeft = value;
    }
    
    public TreeNode12[] GetModels() {
        return this.models;
    }
    
    public void SetModels(TreeNode12[] value) {
        this.models = value;
    }
    
    public TreeNode12 GetCurrentModel() {
        return this.currentModel;
    }
    
    public void SetCurrentModel(TreeNode12 value) {
        this.currentModel = value;
    }
    
    public int GetModelIndex() {
        return this.modelIndex;
    }
    
    public void SetModelIndex(int value) {
        this.modelIndex = value;
    }
    
    public uint GetEndPosition() {
        return this.endPosition;
    }
    
    public void SetEndPosition(uint value) {
        this.endPosition = value;
    }
    
    public System.Collections.Generic.IList<byte> GetInput() {
        return this.input;
    }
    
    public void SetInput(System.Collections.Generic.IList<byte> value) {
        this.input = value;
    }
    
    /// <summary>
    /// DecodeBit updates currentModel but writes the new state into models[modelIndex], so both
    /// must refer to the same context. The model's GetLow value is subtracted from range and
    /// compared with the top 16 bits of code; when code is lower, LpsExchange picks the bit and
    /// renormalisation always follows.
    /// </summary>
    public int DecodeBit() {
        this.range -= this.currentModel.GetLow();
        if (this.code >> 16 < this.currentModel.GetLow()) {
            int i = this.LpsExchange();
            this.Renormalize();
            return i;
        }
        this.code -= this.currentModel.GetLow() << 16;
        if ((this.range & 32768) == 0) {
            int i = this.MpsExchange();
            this.Renormalize();
            return i;
        }
        // Range still has bit 15 set, so the model's GetHigh value is returned with no state
        // change or renormalisation.
        return ((int)(this.currentModel.GetHigh()));
    }
    
    /// <summary>
    /// Slot 0 of models must already hold a state. Example: bytes 0x12, 0x34 give code 0x120000,
    /// then 0x123400 after ByteIn, then a shift left by 7; bitsLeft goes from 8 to 1. Always
    /// returns true.
    /// </summary>
    public bool Initialize(System.Collections.Generic.IList<byte> data, uint offset, uint length) {
        this.currentModel = this.models[0];
        this.modelIndex = 0;
        this.input = data;
        this.endPosition = length + offset;
        this.position = offset;
        // An empty span starts code at 0xFF0000, and ByteIn then adds 0xFF00, so all loaded bits
        // are ones.
        if (length == 0) {
            this.code = 16711680;
        }
        else {
            this.code = ((uint)(data[((int)(this.position))])) << 16;
        }
        this.ByteIn();
        this.code <<= 7;
        this.bitsLeft -= 7;
        this.range = 32768;
        return true;
    }
    
    /// <summary>
    /// Puts the first shared state into each slot below UnitConstants.ffsa; models must be at least
    /// that long.
    /// </summary>
    public void ResetModels() {
        for (int i = 0; i < ((long)(UnitConstants.ffsa)); i++) {
            this.models[i] = RangeDecoder2.stateTable[0];
        }
    }
    
    /// <summary>
    /// Variants of a stateIndex are two entries apart: stateIndex 3 with variant 1 selects
    /// stateTable[5].
    /// </summary>
    public void CopyModel(uint targetIndex, uint stateIndex, int variant) {
        this.models[((int)(targetIndex))] = RangeDecoder2.stateTable[((int)(stateIndex)) + (variant << 1)];
    }
    
    /// <summary>
    /// A 0xFF followed by a byte above 0x8F is not consumed: 0xFF00 is added and position stays
    /// put. After a 0xFF followed by a smaller byte, only 7 bits are taken (shift 9 instead of 8).
    /// The byte after the last one reads as 255, and past the end 0xFF00 is added on every call.
    /// </summary>
    private void ByteIn() {
        if (this.position != this.endPosition) {
            uint nextByte;
            if ((this.position + 1) != this.endPosition) {
                nextByte = this.input[((int)(this.position)) + 1];
            }
            else {
                nextByte = 255;
            }
            if (this.input[((int)(this.position))] == 255) {
                if (nextByte > 0x8f) {
                    this.code += 0xff00;
                    this.bitsLeft = 8;
                    return;
                }
                this.position += 1;
                this.code += nextByte << 9;
                this.bitsLeft = 7;
                return;
            }
            this.position += 1;
            this.code += nextByte << 8;
            this.bitsLeft = 8;
            return;
        }
        this.code += 0xff00;
        this.bitsLeft = 8;
    }
    
    /// <summary>
    /// In both branches range becomes the model's GetLow value; the comparison only decides which
    /// bit is returned and which successor replaces the model.
    /// </summary>
    private int LpsExchange() {
        int bit;
        if (this.range < this.currentModel.GetLow()) {
            this.range = this.currentModel.GetLow();
            bit = ((int)(this.currentModel.GetHigh()));
            this.currentModel = this.currentModel.GetLeft();
            this.models[this.modelIndex] = this.currentModel;
        }
        else {
            this.range = this.currentModel.GetLow();
            bit = 1 - ((int)(this.currentModel.GetHigh()));
            this.currentModel = this.currentModel.GetRight();
            this.models[this.modelIndex] = this.currentModel;
        }
        return bit;
    }
    
    /// <summary>
    /// Leaves range unchanged: range below GetLow yields the opposite of GetHigh and the right
    /// successor.
    /// </summary>
    private int MpsExchange() {
        int bit;
        if (this.range < this.currentModel.GetLow()) {
            bit = 1 - ((int)(this.currentModel.GetHigh()));
            this.currentModel = this.currentModel.GetRight();
            this.models[this.modelIndex] = this.currentModel;
        }
        else {
            bit = ((int)(this.currentModel.GetHigh()));
            this.currentModel = this.currentModel.GetLeft();
            this.models[this.modelIndex] = this.currentModel;
        }
        return bit;
    }
    
    /// <summary>
    /// Doubles range and code until range reaches 0x8000, loading a byte whenever bitsLeft runs
    /// out; e.g. range 0x1000 takes three shifts.
    /// </summary>
    private void Renormalize() {
        do {
            if (this.bitsLeft == 0) {
                this.ByteIn();
            }
            this.range <<= 1;
            this.code <<= 1;
            this.bitsLeft -= 1;
        }
        while (this.range < 0x8000);
    }
}
