/*
 * Calculation engine that computes a tensor of struct values from a list of data references.
 */
using System.Collections.Generic;

internal interface IListCalculator<T> : CalculationEngine<T> where T : struct
{
    Tensor<T> Calculate(List<DataReference> references);
}
