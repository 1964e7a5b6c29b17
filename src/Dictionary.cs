using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Words by key from a flat JSON object of strings, such as the Missionary text asset.
/// </summary>
public class Dictionary
{
	private Dictionary<string, string> o_words = new Dictionary<string, string>();

	public void Init(string as_text)
	{
		o_words = JsonSerializer.Deserialize<Dictionary<string, string>>(as_text);
	}

	/// <summary>
	/// Throws WordNotFoundException with the key as its message for a key it does not hold.
	/// </summary>
	public string TryGetWord(string as_key)
	{
		string s_word;
		if (!o_words.TryGetValue(as_key, out s_word))
		{
			throw new WordNotFoundException(as_key);
		}
		return s_word;
	}
}
