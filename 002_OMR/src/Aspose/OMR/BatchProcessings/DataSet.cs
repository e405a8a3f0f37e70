using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Aspose.OMR.BatchProcessings;

/// <summary>
/// Представляет отдельный набор записей.
/// </summary>
public class DataSet
{
	private IEnumerable<DataRecord> _records;

	/// <summary>
	/// Получает или задает коллекцию записей.
	/// </summary>
	public IEnumerable<DataRecord> Records { get => _records; set => _records = value; }

	/// <summary>
	/// Загружает данные из файла, расположенного по указанному адресу, в формате JSON.
	/// </summary>
	/// <param name="filePath">Путь к файлу, из которого будут прочитаны данные.</param>
	/// <param name="encoding">Кодировка файла. Если указано значение null, то используется кодировка UTF-8.</param>
	/// <returns>Созданный набор данных.</returns>
	public static DataSet LoadFromJsonFile(string filePath, Encoding encoding = default)
	{
		// Checked before opening so the message carries the path.
		if (!File.Exists(filePath))
		{
			throw new FileNotFoundException("Отсутствует файл: " + filePath);
		}

		if (encoding == null)
		{
			encoding = Encoding.UTF8;
		}

		// The stream is closed inside ReadFromJsonStream once the records have been fully
		// enumerated.
		var fileStream = File.OpenRead(filePath);
		return LoadFromJsonStream(fileStream, encoding);
	}

	/// <summary>
	/// Загружает данные из строки в формате JSON.
	/// </summary>
	/// <param name="jsonContent">Строка в формате JSON.</param>
	/// <returns>Созданный набор данных.</returns>
	public static DataSet LoadFromJsonString(string jsonContent)
	{
		var dataSet = new DataSet();
		// Expects a top-level JSON array of records; the JSON literal null leaves Records null.
		dataSet.Records = JsonConvert.DeserializeObject<List<DataRecord>>(jsonContent);
		return dataSet;
	}

	/// <summary>
	/// Загружает данные из потока данных в формате JSON.
	/// </summary>
	/// <param name="readable">Поток данных.</param>
	/// <param name="encoding">Кодировка файла. Если указано значение null, то используется кодировка UTF-8.</param>
	/// <returns>Созданный набор данных.</returns>
	public static DataSet LoadFromJsonStream(Stream readable, Encoding encoding = default)
	{
		var dataSet = new DataSet();
		// Lazy: nothing is read until Records is enumerated, and the reader disposes the stream at
		// the end, so Records can be enumerated only once.
		dataSet.Records = ReadFromJsonStream(readable, encoding);
		return dataSet;
	}

	private static IEnumerable<DataRecord> ReadFromJsonStream(Stream readable, Encoding encoding)
	{
		if (encoding == null)
		{
			encoding = Encoding.UTF8;
		}

		var jsonSerializer = new JsonSerializer();
		using (var reader = new StreamReader(readable, encoding))
		using (var jsonReader = new JsonTextReader(reader))
		{
			while (jsonReader.Read())
			{
				// Tokens around the objects, such as an enclosing array, are skipped one by one;
				// Deserialize consumes a whole object, so objects nested inside a record are not
				// read again as records.
				if (jsonReader.TokenType != JsonToken.StartObject)
				{
					continue;
				}

				var record = jsonSerializer.Deserialize<DataRecord>(jsonReader);
				if (record == null)
				{
					continue;
				}

				yield return record;
			}
		}

		readable.Close();
	}
}
