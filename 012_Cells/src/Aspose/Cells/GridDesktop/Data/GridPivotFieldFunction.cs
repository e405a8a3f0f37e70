namespace Aspose.Cells.GridDesktop.Data;
/// <summary>
/// Member order fixes the underlying values from Sum as zero up to Varp as ten, so inserting or
/// reordering members changes any stored or compared values.
/// </summary>
public enum GridPivotFieldFunction
{
    /// <summary>
    ///Sum the values in the row or column.
    ///</summary>
    Sum,
    /// <summary>
    ///Count the number of objects in the row or column.
    ///</summary>
    Count,
    /// <summary>
    ///Average the values in the row or column.
    ///</summary>
    Average,
    /// <summary>
    ///Return the largest value in the row or column.
    ///</summary>
    Max,
    /// <summary>
    ///Return the smallest value in the row or column.
    ///</summary>
    Min,
    /// <summary>
    ///Multiply the values in the row or column.
    ///</summary>
    Product,
    /// <summary>
    ///Count the number of number fields in the row or column.
    ///</summary>
    CountNums,
    /// <summary>
    ///Return the estimated standard deviation of the sample.
    ///</summary>
    StdDev,
    /// <summary>
    ///Return the estimated standard deviation of the population.
    ///</summary>
    StdDevp,
    /// <summary>
    ///Return the variance of the sample.
    ///</summary>
    Var,
    /// <summary>
    ///Return the variance of the population.
    ///</summary>
    Varp
}
