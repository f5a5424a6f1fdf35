// Stand-in for the engine's Rect: 2D rectangle from x, y, width, height.
using System.Globalization;

namespace UnityEngine {
	public struct Rect {
		/// <summary>
		/// The engine's Rect exposes x, y, width and height; this stub only compares, hashes and
		/// prints them.
		/// </summary>
		float m_XMin, m_YMin, m_Width, m_Height;

		public Rect(float left, float top, float width, float height) {
			m_XMin = left;
			m_YMin = top;
			m_Width = width;
			m_Height = height;
		}


		public static bool operator ==(Rect a, Rect b) {
			return a.m_XMin == b.m_XMin && a.m_YMin == b.m_YMin && a.m_Width == b.m_Width && a.m_Height == b.m_Height;
		}
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object other) { return other is Rect && this == (Rect)other; }
		public override int GetHashCode() {
			return m_XMin.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_YMin.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1);
		}
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_XMin, m_YMin, m_Width, m_Height);
		}
	}
}
