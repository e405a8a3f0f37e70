/// <summary>
/// Contract with six separate int getters plus one int array getter.
/// </summary>
internal interface IDimensionSource
{
  int GetFirstValue();

  int GetSecondValue();

  int GetThirdValue();

  int GetFourthValue();

  int GetFifthValue();

  int GetSixthValue();

  int[] GetValues();
}
