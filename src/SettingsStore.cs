/*
 * Reads and writes settings stored as text in one table. Each setting is identified by its
 * ModuleName and RecordPrefix columns and, when ownerId is non-zero, by a ModuleType column
 * holding that id. The typed getters convert the text from GetStringValue and fall back to the
 * caller's default when the text is empty or unparseable or the query throws. The typed setters
 * turn their value into text and pass it to SetStringValue, which updates a matching record or
 * inserts a new one. The filter and entry objects are fields that every call clears and refills,
 * so one instance cannot serve two calls at once.
 */
using System.Windows.Forms;
internal sealed class SettingsStore
{
	private QueryOptions queryOptions;
	private FilterSet filters;
	private EntryList entries;
	private ConnectionInfo connection;
	private string tableName;
	private int ownerId;
	/// <summary>
	/// An ownerId of 0 means the ModuleType column is neither filtered on nor written.
	/// </summary>
	public SettingsStore(ConnectionInfo connection, string tableName, int ownerId)
	{
		this.SetConnection(connection);
		this.SetTableName(tableName);
		this.SetOwnerId(ownerId);
		this.queryOptions = new QueryOptions();
		this.queryOptions.Reset();
		this.filters = new FilterSet();
		this.entries = new EntryList();
	}
	public ConnectionInfo GetConnection()
	{
		return this.connection;
	}
	public void SetConnection(ConnectionInfo value)
	{
		this.connection = value;
	}
	public string GetTableName()
	{
		return this.tableName;
	}
	public void SetTableName(string value)
	{
		this.tableName = value;
	}
	public int GetOwnerId()
	{
		return this.ownerId;
	}
	public void SetOwnerId(int value)
	{
		this.ownerId = value;
	}
	/// <summary>
	/// Returns the RecordValue of the first row read when any row matches, otherwise defaultValue.
	/// It has no try block of its own, so a query failure reaches the caller.
	/// </summary>
	public string GetStringValue(string moduleName, string prefix, string defaultValue)
	{
		string text = defaultValue;
		this.filters.Clear();
		this.filters.Add("ModuleName", FilterOperator.Equal, FieldValue.FromText(moduleName));
		this.filters.Add("RecordPrefix", FilterOperator.Equal, FieldValue.FromText(prefix));
		if (this.GetOwnerId() != 0)
		{
			this.filters.Add("ModuleType", FilterOperator.Equal, FieldValue.FromInt(this.GetOwnerId()));
		}
		QueryResult result = this.GetConnection().Query(this.GetTableName(), this.queryOptions, this.filters, null, 0, -1);
		if (result.Count > 0)
		{
			result.Read();
			text = result.GetField("RecordValue").GetText();
		}
		else
		{
			text = defaultValue;
		}
		return text;
	}
	public int GetIntValue(string moduleName, string prefix, int defaultValue)
	{
		int value = defaultValue;
		try
		{
			// Reading with an empty default makes an absent setting and an empty stored value both
			// fall through to defaultValue.
			string text = this.GetStringValue(moduleName, prefix, string.Empty);
			if (!string.IsNullOrEmpty(text))
			{
				// When the text does not parse, the default is returned; for example, "abc" returns it.
				if (!int.TryParse(text, out value))
				{
					value = defaultValue;
				}
			}
		}
		catch
		{
			value = defaultValue;
		}
		return value;
	}
	public bool GetBoolValue(string moduleName, string prefix, bool defaultValue)
	{
		bool value = defaultValue;
		try
		{
			string text = this.GetStringValue(moduleName, prefix, string.Empty);
			if (!string.IsNullOrEmpty(text))
			{
				// Any non-empty text other than false.ToString(), which is "False", reads as true,
				// so "false", "0" or "no" all give true; SetBoolValue writes exactly "True" or
				// "False".
				value = text != false.ToString();
			}
		}
		catch
		{
			value = defaultValue;
		}
		return value;
	}
	public decimal GetDecimalValue(string moduleName, string prefix, decimal defaultValue)
	{
		decimal value = defaultValue;
		try
		{
			string text = this.GetStringValue(moduleName, prefix, string.Empty);
			if (!string.IsNullOrEmpty(text))
			{
				// As with integers, unparseable text yields the default. Parsing uses the current
				// culture, which is also the culture ToString uses when values are stored.
				if (!decimal.TryParse(text, out value))
				{
					value = defaultValue;
				}
			}
		}
		catch
		{
			value = defaultValue;
		}
		return value;
	}
	/// <summary>
	/// Returns true when an update changed at least one row or an insert completed; any exception
	/// is swallowed and yields false.
	/// </summary>
	public bool SetStringValue(string moduleName, string prefix, string value)
	{
		bool result = false;
		try
		{
			this.filters.Clear();
			this.filters.Add("ModuleName", FilterOperator.Equal, FieldValue.FromText(moduleName));
			this.filters.Add("RecordPrefix", FilterOperator.Equal, FieldValue.FromText(prefix));
			if (this.GetOwnerId() != 0)
			{
				this.filters.Add("ModuleType", FilterOperator.Equal, FieldValue.FromInt(this.GetOwnerId()));
			}
			// The same filters decide both the existence check and which rows Update changes, so
			// the lookup and the update target agree.
			if (this.GetConnection().Exists(this.GetTableName(), this.filters))
			{
				this.entries.Clear();
				this.entries.AddEntry("RecordValue", FieldValue.FromText(value));
				result = this.GetConnection().Update(this.GetTableName(), this.entries, this.filters) > 0;
			}
			else
			{
				this.entries.Clear();
				this.entries.AddEntry("ModuleName", FieldValue.FromText(moduleName));
				this.entries.AddEntry("RecordPrefix", FieldValue.FromText(prefix));
				this.entries.AddEntry("RecordValue", FieldValue.FromText(value));
				// ModuleType is written only for a non-zero owner, matching the read filter so
				// later reads find the new record.
				if (this.GetOwnerId() != 0)
				{
					this.entries.AddEntry("ModuleType", FieldValue.FromInt(this.GetOwnerId()));
				}
				this.GetConnection().Insert(this.GetTableName(), this.entries);
				result = true;
			}
		}
		catch
		{
		}
		return result;
	}
	public bool SetIntValue(string moduleName, string prefix, int value)
	{
		// The value is written with the current culture, the same culture GetIntValue parses with.
		return this.SetStringValue(moduleName, prefix, value.ToString());
	}
	public bool SetBoolValue(string moduleName, string prefix, bool value)
	{
		string text;
		if (value)
		{
			text = true.ToString();
		}
		else
		{
			text = false.ToString();
		}
		return this.SetStringValue(moduleName, prefix, text);
	}
	public bool SetDecimalValue(string moduleName, string prefix, decimal value)
	{
		return this.SetStringValue(moduleName, prefix, value.ToString());
	}
}
