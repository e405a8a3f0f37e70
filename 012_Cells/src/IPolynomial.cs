/// <summary>
/// Polynomial given by its degree and an int array of terms.
/// </summary>
internal interface IPolynomial
{
    int Degree();
    int[] Terms();
}
