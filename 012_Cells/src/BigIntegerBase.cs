/// <summary>
/// Accepts byte vectors, either as they are or combined with a long factor.
/// </summary>
internal interface BigIntegerBase
{
    void AddVector(byte[] vector);
    void AddCombination(long factor, byte[] vector);
}
