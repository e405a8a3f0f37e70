/*
 * Walks the child elements of the reader's current element and hands the two integer attributes
 * and a flag of each matching entry to reader.j.
 */
using System.Runtime.CompilerServices;internal static class GridEntryReader{
/// <summary>
/// The flag is true unless the attribute equals the second string passed to O. Non-matching
/// children go to TUbiFb.
/// </summary>
internal static void Read(oUC reader){KUb element=reader.oUCiFD(reader.y().j());if(element==null){return;
}while(element.t(YFP.O(-746381077))){if(element.s()==YFP.O(-746380511)){int column=IUb.g(element.O(YFP.O(-746380527),YFP.O(-746380538)
));int row=IUb.g(element.O(YFP.O(-746381067),YFP.O(-746380538)
));bool flag=element.O(YFP.O(-746381088),YFP.O(-745829799))!=YFP.O(-745829799);reader.j(column,row,flag);}else{element.TUbiFb();}}
// Runs only when an element was found, because a null element returns first.
reader.oUCiFC();}}
