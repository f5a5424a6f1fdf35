/*
 * A list of arrays held by reference, read as one sequence: the vehicle lanes of the live tiles.
 * Add keeps the array itself, not a copy, so a tile that rewrites its lane array is seen at once.
 * Length counts the elements of all arrays, and the index runs over them in the order added.
 */
using System.Collections;
using System.Collections.Generic;

public class ReferenceList<T> : IEnumerable<T> {

	private List<T[]> arrays = new List<T[]>();
	private int length;

	public int Length {
		get { return length; }
	}

	public T this[int index] {
		get {
			for (int i = 0; i < arrays.Count; i++) {
				if (index < arrays[i].Length) {
					return arrays[i][index];
				}
				index -= arrays[i].Length;
			}
			throw new System.IndexOutOfRangeException();
		}
	}

	public void Add(T[] array) {
		arrays.Add(array);
		length += array.Length;
	}

	public void RemoveFirst() {
		length -= arrays[0].Length;
		arrays.RemoveAt(0);
	}

	public void Clear() {
		arrays.Clear();
		length = 0;
	}

	public IEnumerator<T> GetEnumerator() {
		for (int i = 0; i < arrays.Count; i++) {
			for (int j = 0; j < arrays[i].Length; j++) {
				yield return arrays[i][j];
			}
		}
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}
