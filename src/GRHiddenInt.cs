/*
 * An int that may be kept in a GRDataFile under a key. Made without a file it is a plain int
 * from 0; made with one it starts from the stored value. Save puts Value into the file's table,
 * and the file's own Save writes it out.
 */
public class GRHiddenInt {

	private GRDataFile file;
	private string key;

	public int Value;

	public GRHiddenInt() {
	}

	public GRHiddenInt(GRDataFile file, string key) {
		this.file = file;
		this.key = key;
		Value = file.GetInt(key);
	}

	public void Save() {
		file.SetInt(key, Value);
	}
}
