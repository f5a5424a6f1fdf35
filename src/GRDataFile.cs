/*
 * A named table of stored ints: "<name>.dat" under Application.persistentDataPath, one key=value
 * line per entry. The table is read at construction; GRHiddenInt.Save puts values into it, Save
 * writes it out, and DeleteAll empties both the table and the file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public class GRDataFile {

	private string path;
	private Dictionary<string, int> table = new Dictionary<string, int>();

	public GRDataFile(string name) {
		path = System.IO.Path.Combine(Application.persistentDataPath, name + ".dat");
		if (!File.Exists(path)) {
			return;
		}
		foreach (string line in File.ReadAllLines(path)) {
			int split = line.LastIndexOf('=');
			if (split > 0) {
				table[line.Substring(0, split)] = int.Parse(line.Substring(split + 1), CultureInfo.InvariantCulture);
			}
		}
	}

	public int GetInt(string key) {
		int value;
		table.TryGetValue(key, out value);
		return value;
	}

	public void SetInt(string key, int value) {
		table[key] = value;
	}

	public void Save() {
		List<string> lines = new List<string>(table.Count);
		foreach (KeyValuePair<string, int> entry in table) {
			lines.Add(entry.Key + "=" + entry.Value.ToString(CultureInfo.InvariantCulture));
		}
		Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
		File.WriteAllLines(path, lines.ToArray());
	}

	public void DeleteAll() {
		table.Clear();
		Save();
	}
}
