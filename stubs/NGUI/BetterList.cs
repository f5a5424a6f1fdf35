// Stand-in for NGUI's BetterList<T>: a list over a public array. The indexer reads and writes the
// array directly without checking size; Clear sets size to 0 and keeps the array for reuse.
public class BetterList<T> {
	public T[] buffer;
	public int size;

	public BetterList(int capacity) {
		buffer = new T[capacity > 0 ? capacity : 1];
	}

	public T this[int i] {
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item) {
		if (size == buffer.Length) System.Array.Resize(ref buffer, buffer.Length * 2);
		buffer[size++] = item;
	}

	public void Clear() {
		size = 0;
	}
}
