// The kind of a FormulaException: what went wrong while reading, writing or calculating a workbook.
internal enum ErrorKind
{
    InvalidData,
    Formula,
    IO,
    FileFormat,
    Limitation,
    InvalidOperator,
    IncorrectPassword,
    UnsupportedFeature,
    PivotTable,
    Interrupted,
    DataValidation,
    Chart,
    Sparkline,
    SheetName,
    DataType,
    ConditionalFormatting,
    UnsupportedStream,
    UnexpectedValue,
    Permission,
    InvalidName,
    InvalidFormula
}
