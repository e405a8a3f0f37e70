/*
 * Contract that turns an Entry into an untyped object result.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

internal interface IFormatter
{
    object Format(Entry ieox);
}
