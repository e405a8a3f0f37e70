/// <summary>
/// Interpolates a four-input lookup table. Each input is clamped to 0..1 and scaled onto a grid of
/// gridPoints per axis. For every output channel, the 16 surrounding grid entries are blended by
/// products of per-axis weights. BuildOffsets must run before Interpolate, because Interpolate
/// reads the corner offsets; the weights buffer created in the constructor is reused by every call.
/// </summary>
internal sealed class PatchInterpolator : CubeLut {
    public PatchInterpolator(byte mode, byte inputCount, byte outputCount, byte gridSize) : base(mode, inputCount, outputCount, gridSize) {
        this.weights = new float[16];
    }
    /// <summary>
    /// Entry k holds the flat-array distance to corner k: bit 0 adds a step on the first input
    /// (channels*g^3), bit 1 on the second (channels*g^2), bit 2 on the third (channels*g) and bit
    /// 3 on the fourth (channels). Example with g=3 and 3 channels: entries 1, 2, 4 and 8 are 81,
    /// 27, 9 and 3, and entry 15 is 120.
    /// </summary>
    public override void BuildOffsets() {
        this.offsets = new int[16];
        this.offsets[0] = 0;
        this.offsets[1] = this.channels*this.gridPoints*this.gridPoints*this.gridPoints;
        this.offsets[2] = this.channels*this.gridPoints*this.gridPoints;
        this.offsets[3] = this.offsets[2]+this.offsets[1];
        this.offsets[4] = this.channels*this.gridPoints;
        this.offsets[5] = this.offsets[4]+this.offsets[1];
        this.offsets[6] = this.offsets[4]+this.offsets[2];
        this.offsets[7] = this.offsets[4]+this.offsets[3];
        this.offsets[8] = this.channels;
        this.offsets[9] = this.offsets[8]+this.offsets[1];
        this.offsets[10] = this.offsets[8]+this.offsets[2];
        this.offsets[11] = this.offsets[8]+this.offsets[3];
        this.offsets[12] = this.offsets[8]+this.offsets[4];
        this.offsets[13] = this.offsets[8]+this.offsets[5];
        this.offsets[14] = this.offsets[8]+this.offsets[6];
        this.offsets[15] = this.offsets[8]+this.offsets[7];
    }
    public override void Interpolate(float[] values) {
        float[] cornerWeights;
        float w0,w1,w2,w3,inv3,inv2,inv1,inv0;
        int[] strides;
        int channel,corner;
        float sum;
        byte max0=(byte)(this.gridPoints-1);
        byte max1=(byte)(this.gridPoints-1);
        byte max2=(byte)(this.gridPoints-1);
        byte max3=(byte)(this.gridPoints-1);
        float pos0=ColorMath2.Clamp01(values[0])*max0;
        float pos1=ColorMath2.Clamp01(values[1])*max1;
        float pos2=ColorMath2.Clamp01(values[2])*max2;
        float pos3=ColorMath2.Clamp01(values[3])*max3;
        // Example with g=3: an input of 0.75 gives position 1.5, cell 1 and fraction 0.5.
        int cell0=(int)pos0;
        int cell1=(int)pos1;
        int cell2=(int)pos2;
        int cell3=(int)pos3;
        float frac0=pos0-cell0;
        float frac1=pos1-cell1;
        float frac2=pos2-cell2;
        float frac3=pos3-cell3;
        int baseIndex;
        float[] lut;
        int index0;
        CubeLut.StepBack(max0,cell0,frac0,out index0,out w0);
        int index1;
        CubeLut.StepBack(max1,cell1,frac1,out index1,out w1);
        int index2;
        CubeLut.StepBack(max2,cell2,frac2,out index2,out w2);
        int index3;
        CubeLut.StepBack(max3,cell3,frac3,out index3,out w3);
        inv3=1f-w3;
        inv2=1f-w2;
        inv1=1f-w1;
        inv0=1f-w0;
        strides=this.offsets;
        // Flat index of the cell's lowest corner, built from the single-axis strides.
        baseIndex=index0*strides[1]+index1*strides[2]+index2*strides[4]+index3*strides[8];
        cornerWeights=this.weights;
        // Each corner's weight multiplies w for the axes whose bit is set and 1-w for the others,
        // so the 16 weights add up to 1.
        cornerWeights[0]=inv3*inv2*inv1*inv0;
        cornerWeights[1]=inv3*inv2*inv1*w0;
        cornerWeights[2]=inv3*inv2*w1*inv0;
        cornerWeights[3]=inv3*inv2*w1*w0;
        cornerWeights[4]=inv3*w2*inv1*inv0;
        cornerWeights[5]=inv3*w2*inv1*w0;
        cornerWeights[6]=inv3*w2*w1*inv0;
        cornerWeights[7]=inv3*w2*w1*w0;
        cornerWeights[8]=w3*inv2*inv1*inv0;
        cornerWeights[9]=w3*inv2*inv1*w0;
        cornerWeights[10]=w3*inv2*w1*inv0;
        cornerWeights[11]=w3*inv2*w1*w0;
        cornerWeights[12]=w3*w2*inv1*inv0;
        cornerWeights[13]=w3*w2*inv1*w0;
        cornerWeights[14]=w3*w2*w1*inv0;
        cornerWeights[15]=w3*w2*w1*w0;
        lut=this.lutValues;
        for(channel=0;channel<this.channels;channel++) {
            sum=0f;
            for(corner=0;corner<16;corner++) {
                sum+=lut[baseIndex+strides[corner]+channel]*cornerWeights[corner];
            }
            // Results overwrite the inputs in values, one per output channel.
            values[channel]=ColorMath2.Clamp01(sum);
        }
    }
}
