/// <summary>
/// Translates an ErrorRecord's status into either nothing, a prefixed result string on the record,
/// or a thrown FormulaException. Success returns without effect, and Warning stores the prefixed
/// detail and returns normally. Every other status throws. Corrupted, Failure, Unknown and any
/// unlisted status are all reported as InvalidData. UnsupportedStream carries a fixed pooled
/// message, and the other throwing cases use the record's own message.
/// </summary>
internal sealed class ErrorMapper : DeviceSettings
{
	public void HandleStatus(ErrorRecord record)
	{
		switch (record.GetStatus())
		{
		case ErrorKind2.Success:
			break;
		case ErrorKind2.Warning:
			record.SetResult(StringPool.Lookup(-187701736) + record.GetDetail());
			break;
		case ErrorKind2.InvalidData:
			throw new FormulaException(ErrorKind.InvalidData, record.GetMessage());
		case ErrorKind2.UnsupportedStream:
			throw new FormulaException(ErrorKind.UnsupportedStream, StringPool.Lookup(-187696824));
		case ErrorKind2.Corrupted:
			throw new FormulaException(ErrorKind.InvalidData, record.GetMessage());
		case ErrorKind2.IOError:
			throw new FormulaException(ErrorKind.IO, record.GetMessage());
		case ErrorKind2.Limitation:
			throw new FormulaException(ErrorKind.Limitation, record.GetMessage());
		case ErrorKind2.InvalidOperator:
			throw new FormulaException(ErrorKind.InvalidOperator, record.GetMessage());
		case ErrorKind2.Failure:
		case ErrorKind2.Unknown:
		default:
			throw new FormulaException(ErrorKind.InvalidData, record.GetMessage());
		}
	}
}
