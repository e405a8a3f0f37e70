using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Aspose.OMR.BatchProcessings;

/// <summary>
/// Представляет отдельную запись.
/// </summary>
public class DataRecord
{
	private string _id;
	private Dictionary<string, string> _fields;

	/// <summary>
	/// Инициализирует новый экземпляр <see cref="DataRecord"/>.
	/// </summary>
	/// <param name="id">Идентификатор записи.</param>
	public DataRecord(string id)
	{
		// A null or empty id is replaced by a new GUID string, so every record has an id.
		if (string.IsNullOrEmpty(id))
		{
			id = Guid.NewGuid().ToString();
		}

		// The id is serialized under the JSON key "name", not "id".
		Id = id;
		// Fields starts empty, so it is not null after construction.
		Fields = new Dictionary<string, string>();
	}

	/// <summary>
	/// Получает или задает идентификатор записи.
	/// </summary>
	[JsonProperty("name")]
	public string Id
	{
		get => _id;
		private set => _id = value;
	}

	/// <summary>
	/// Получает или задает словарь, содержащий пары ключ-значение.
	/// </summary>
	[JsonProperty("fields")]
	public Dictionary<string, string> Fields
	{
		get => _fields;
		private set => _fields = value;
	}
}
