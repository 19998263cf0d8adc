// Stand-in of the Unity engine (not Unity's code): a material keeps the values set on it; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Texture mainTexture;
		public Vector2 mainTextureOffset = new Vector2(0f, 0f);
		public Vector2 mainTextureScale = new Vector2(1f, 1f);
		public int renderQueue = 2000;

		public Material()
		{
		}

		internal Material Copy()
		{
			Material copy = (Material)MemberwiseClone();
			copy.NewIdentity();
			copy.colors = new Dictionary<string, Color>(colors);
			return copy;
		}

		public Color color
		{
			get
			{
				Color c;
				return colors.TryGetValue("_Color", out c) ? c : new Color(1f, 1f, 1f, 1f);
			}
			set { colors["_Color"] = value; }
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}
	}
}
