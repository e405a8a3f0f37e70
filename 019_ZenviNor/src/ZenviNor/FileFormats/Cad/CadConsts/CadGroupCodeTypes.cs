using System; 
using System.Diagnostics.CodeAnalysis; 
using System.Runtime.InteropServices; 
namespace ZenviNor.FileFormats.Cad.CadConsts { 
    /// <summary>Constants for all group codes.</summary>
    [ComVisible(false)]
    public enum CadGroupCodeTypes
    {
        /// <summary>Unknown</summary> 
        Unknown = 0, 
        ///<summary>Extended text string</summary> 
        StringEx, 
        ///<summary>String</summary> 
        String255, 
        ///<summary>Hexidecimal handle</summary> 
        StringHexHandle, 
        ///<summary>Arbitrary text string</summary> 
        ArbitraryText, 
        ///<summary>Hexidecimal binary chunk</summary> 
        StringHexBinaryChunk, 
        ///<summary>Arbitrary text string</summary> 
        String, 
        ///<summary>Comment</summary> 
        Comment, 
        ///<summary>Hexidecimal id</summary> 
        StringHexIds, 
        ///<summary>3D point in double precision</summary> 
        DoublePrecision3DPoint, 
        ///<summary>Float in double precision</summary> 
        DoublePrecisionFloat, 
        ///<summary>Scalar float in double precision</summary> 
        DoublePrecisionScalarFloat, 
        ///<summary>Int16</summary>  
        Int16, 
        ///<summary>Int32</summary> 
        Int32,
        ///<summary>Int64</summary> 
        Int64,
        ///<summary>Long</summary> 
        Long, 
        ///<summary>Boolean flag</summary> 
        BooleanFlag 
    } 
}
