/*
 * Subclass of uUA that passes four fixed YFP.O strings to its base constructor.
 */
using System.Runtime.CompilerServices;
internal sealed class NamedPropertySet : uUA{internal NamedPropertySet():base(YFP.O(-746431115), YFP.O(-746431201),
YFP.O(-746431161),YFP.O(-746430692)){}}
