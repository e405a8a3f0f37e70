/// <summary>
/// Fifteen int-backed codes, Code0 through Code14, take implicit values 0 to 14.
/// </summary>
internal enum ColorCode:int{Code0,Code1,Code2,Code3,Code4,Code5,Code6,Code7,Code8,Code9,Code10,Code11,Code12,Code13,Code14}
