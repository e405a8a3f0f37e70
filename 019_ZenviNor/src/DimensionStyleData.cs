/*
 * Abstract shape record holding a RasterOperation reference and four short codes, each behind a
 * plain getter and setter with no checks. Until set, the codes read as 0 and the RasterOperation
 * as null. The RasterOperation accessors are visible only to derived classes and the assembly.
 */
using ZenviNor.FileFormats.Dgn;

internal abstract class DimensionStyleData : ShapeRecord5 {
    private RasterOperation handleData;
    private short firstCode;
    private short secondCode;
    private short thirdCode;
    private short fourthCode;
    protected internal RasterOperation GetHandleData() {
        return this.handleData;
    }
    protected internal void SetHandleData(RasterOperation value) {
        this.handleData = value;
    }
    internal short GetFirstCode() {
        return this.firstCode;
    }
    internal void SetFirstCode(short value) {
        this.firstCode = value;
    }
    internal short GetSecondCode() {
        return this.secondCode;
    }
    internal void SetSecondCode(short value) {
        this.secondCode = value;
    }
    internal short GetThirdCode() {
        return this.thirdCode;
    }
    internal void SetThirdCode(short value) {
        this.thirdCode = value;
    }
    internal short GetFourthCode() {
        return this.fourthCode;
    }
    internal void SetFourthCode(short value) {
        this.fourthCode = value;
    }
}
