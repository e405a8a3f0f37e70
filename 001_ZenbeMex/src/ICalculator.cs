/// <summary>
/// Calculation engine that computes a tensor of struct values from one data reference.
/// </summary>
internal interface ICalculator<T> : CalculationEngine<T> where T : struct
{
    Tensor<T> Calculate(DataReference reference);
}
