/*
 * Gathers the child meshes whose material has a Texture2D main texture and packs those textures
 * into one atlas. It then rewrites each mesh's UVs into its packed rectangle and gives every mesh
 * the shared atlasMaterial.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Packs the textures of the meshes under the GameManager (the environment) into one atlas,
 * so that they share one material.
 **/
public class TextureAtlas : MonoBehaviour
{
    public Material atlasMaterial;
    public int padding = 2;
    public int maxAtlasSize = 1024;

    public void SetColour(Color colour)
    {
        // Because the material is shared, this recolours every mesh that CreateAtlas has switched
        // to it.
        atlasMaterial.SetColor("_Color", colour);
    }

    public void CreateAtlas()
    {
        List<MeshFilter> meshFilters = new List<MeshFilter>();
        List<Texture2D> textures = new List<Texture2D>();
        foreach(MeshFilter meshFilter in GetComponentsInChildren(typeof(MeshFilter)))
        {
            Texture2D texture = meshFilter.renderer.material.mainTexture as Texture2D;
            if(texture)
            {
                meshFilters.Add(meshFilter);
                textures.Add(texture);
            }
        }

        Texture2D atlas = new Texture2D(maxAtlasSize, maxAtlasSize);
        // rects[i] belongs to textures[i], and so to meshFilters[i], because both lists grow
        // together above.
        Rect[] rects = atlas.PackTextures(textures.ToArray(), padding, maxAtlasSize);
        atlasMaterial.mainTexture = atlas;

        for(int i = 0; i < meshFilters.Count; i++)
        {
            Mesh mesh = meshFilters[i].mesh;
            Vector2[] uvs = mesh.uv;
            for(int u = 0; u < uvs.Length; u++)
            {
                // Scales each UV into the packed rectangle; with a rect at x 0.5, y 0, width 0.25
                // and height 0.5, UV (1, 1) becomes (0.75, 0.5). UVs outside 0 to 1 land outside
                // the rectangle.
                uvs[u] = new Vector2(rects[i].x + uvs[u].x * rects[i].width, rects[i].y + uvs[u].y * rects[i].height);
            }
            mesh.uv = uvs;
            meshFilters[i].renderer.material = atlasMaterial;
        }
    }
}
