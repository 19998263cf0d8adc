// Stand-in of the Unity engine (not Unity's code): a font is an asset with a name and a material of its own; no
// glyphs are drawn.
namespace UnityEngine
{
	public class Font : Object
	{
		Material fontMaterial;

		public Font()
		{
		}

		public Material material
		{
			get
			{
				if (fontMaterial == null)
				{
					fontMaterial = new Material();
					fontMaterial.name = name;
				}
				return fontMaterial;
			}
		}
	}
}
