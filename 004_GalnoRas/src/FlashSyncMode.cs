/*
 * Maps flash sync codes 0 and 1 to first- and second-curtain sync text.
 */
using System.Collections.Generic;
using System.Diagnostics;

sealed class FlashSyncMode:EnumValueInterpreter3<int>
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]private static readonly Dictionary<int,string> descriptions=new Dictionary<int,string>{{0,"1st-curtain sync"},{1,"2nd-curtain sync"}};}
