/*
 * Supplies SerializerBase with the same four long constants as default arguments, building a new
 * array on each call.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
#pragma warning disable CS1591
internal sealed class TypeIdentifiers : SerializerBase<TypeIdentifiers>
{
    protected override long[] GetDefaultArguments()
    {
        return new List<long> { 1552265854753358227L, 4590522774303592485L, 3405699712635075033L, 6805410243698338944L }.ToArray();
    }
}
