// Stand-in of the Unity engine (not Unity's code): a 2D rectangle given by its corner (x, y) and its size.
namespace UnityEngine
{
	public struct Rect
	{
		float m_XMin;
		float m_YMin;
		float m_Width;
		float m_Height;

		public Rect(float left, float top, float width, float height)
		{
			m_XMin = left;
			m_YMin = top;
			m_Width = width;
			m_Height = height;
		}

		public float x
		{
			get { return m_XMin; }
			set { m_XMin = value; }
		}

		public float y
		{
			get { return m_YMin; }
			set { m_YMin = value; }
		}

		public float width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		public float xMin
		{
			get { return m_XMin; }
		}

		public float yMin
		{
			get { return m_YMin; }
		}

		public float xMax
		{
			get { return m_XMin + m_Width; }
		}

		public float yMax
		{
			get { return m_YMin + m_Height; }
		}

		// True if the point is inside; the low edges count as inside, the high edges do not.
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
	}
}
