/*
 * End-container item, tagged EmfPlusEndContainer and reporting record type 4. Its identity is the
 * 32-bit container tag: two instances of the same runtime type are equal exactly when their tags
 * match.
 */
using System;
using System.Text;
using System.Data;

internal sealed class UintKeyObject:ItemBase {
    private System.UInt32 containerTag;
    internal UintKeyObject() {
        SetTag(EmfPlusRecordType.EmfPlusEndContainer);
    }
    internal System.UInt32 GetContainerTag() {
        return containerTag;
    }
    internal void SetContainerTag(System.UInt32 value) {
        containerTag=value;
    }
    protected System.Boolean IsEqualTo(UintKeyObject other) {
        return GetContainerTag()==other.GetContainerTag();
    }
    public override System.Boolean Equals(System.Object obj) {
        if(obj == null) {
            return false;
        }
        if(ReferenceEquals(this,obj)) {
            return true;
        }
        // Matching runtime types are required, so a base ItemBase or another class is never equal
        // even if it has the same tag.
        if(obj.GetType()!=GetType()) { return false; }
        return IsEqualTo((UintKeyObject)obj);
    }
    public override System.Int32 GetHashCode() {
        // Equal tags give equal hash codes, which keeps hashing consistent with Equals.
        return (int)GetContainerTag();
    }
    public override System.String ToString() {
        System.String format=ResourceStrings2.GetString(-923732406);
        return System.String.Format(format,(object)base.ToString(),(object)GetContainerTag());
    }
    internal override System.Int32 GetRecordType() {
        return 4;
    }
}
