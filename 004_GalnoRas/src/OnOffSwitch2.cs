/*
 * Interprets integer switch values through a table that names 0 "Off" and 1 "On". Other integers
 * have no entry.
 */
using System;using System.Collections.Generic;
internal sealed class OnOffSwitch2:EnumValueInterpreter3<int>{[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private static readonly System.Collections.Generic.Dictionary<int,string>valueNames=new System.Collections.Generic.Dictionary<int,string>{{0,"Off"},{1,"On"}};}
