/*
 * Declares a keyed resolver that produces Tensor<T> from one DataReference or from a list of them;
 * the struct constraint limits T to non-nullable value types.
 */
using System.Collections.Generic;

internal interface IGenericResolver<T> where T : struct
{
    string GetKey();
    void SetKey(string key);
    Tensor<T> ResolveValue(DataReference reference, ComputeOptions options);
    Tensor<T> ResolveValues(List<DataReference> references, ComputeOptions options);
}
