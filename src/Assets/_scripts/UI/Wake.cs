/*
 * Builds a trailing ribbon mesh that follows a moving point, lifts it by a WaveGenerator, and
 * scrolls its texture. Vertices come in pairs, with even indices on the left and odd on the right.
 * UpdatePosition pins pair 0 on each side of the head. Each Update, the later pairs widen, each
 * segment is pulled after the pair ahead of it and then shrinks, the positions are displaced into
 * the mesh, and the texture offset scrolls by time and by distance moved. InitialiseUVs sets up
 * the scroll limits, and ResetWake collapses the trail onto one point.
 */
using UnityEngine;

public class Wake : MonoBehaviour
{

    private WaveGenerator waveGenerator;
    /// <summary>
    /// vertexCount is sections * 2 + 2. With 20 sections that is 42 vertices and 120 triangle
    /// indices.
    /// </summary>
    public int sections = 20;
    public float maxSectionLength = 0.25f;
    public float shrinkRate = 2f;
    public float growthRate = 2f;
    private Mesh mesh;
    private Transform thisTransform;
    /// <summary>
    /// These are the undisplaced positions. Update writes the wave-displaced copies into vertices
    /// and sends those to the mesh.
    /// </summary>
    private Vector3[] originalVertices;
    private int vertexCount;
    private Vector3 currentPos;
    private Vector3 previousPos;
    public Vector2 scrollRate = new Vector2(0f, 1f);
    private float uvDistanceFactor;
    private Vector2 UVScale = Vector2.one;
    private Vector2 minUVOffset;
    private Vector2 maxUVOffset;
    private Vector2 currentUVOffset;
    private Vector3[] vertices;
    private Vector2[] UVs;
    /// <summary>
    /// Fixed bounds are reassigned around currentPos every frame, so culling does not depend on
    /// where the vertices move.
    /// </summary>
    private Vector3 boundsSize = new Vector3(400f, 100f, 100f);

    private void Awake()
    {
        GameObject go = GameObject.FindWithTag("WaveGenerator");
        waveGenerator = (WaveGenerator)go.GetComponent(typeof(WaveGenerator));
        thisTransform = transform;
        thisTransform.position = Vector3.zero;
        currentPos = Vector3.zero;
        previousPos = Vector3.zero;
        vertexCount = sections * 2 + 2;
        gameObject.AddComponent("MeshFilter");
        MeshFilter wake = (MeshFilter)GetComponent(typeof(MeshFilter));
        mesh = wake.mesh;
        originalVertices = CreateVertices();
        mesh.vertices = originalVertices;
        mesh.uv = CreateUVs();
        mesh.triangles = CreateTriangles();
        mesh.colors = CreateColours();
        // Working copies of the mesh arrays that Update and InitialiseUVs overwrite and hand back.
        vertices = mesh.vertices;
        UVs = mesh.uv;
        mesh.bounds = new Bounds(currentPos, boundsSize);
        renderer.material.renderQueue = 10000;
    }


    // Use this for initialization
    void Start()
    {
        
    }

    public void InitialiseUVs()
    {
        // This seeding works because CreateUVs keeps every v between 0 and 1.
        float uvMin = 1f;
        float uvMax = 0f;
        UVs = mesh.uv;

        for (int i = 0; i < UVs.Length; i++)
        {
            if (UVs[i].y < uvMin)
            {
                uvMin = UVs[i].y;
            }

            if (UVs[i].y > uvMax)
            {
                uvMax = UVs[i].y;
            }
        }

        minUVOffset = new Vector2(0f, 0f);
        // With the default UVs, uvMin is 0 and uvMax is 1. That gives maxUVOffset.y 0.5, UVScale.y
        // 0.5, uvDistanceFactor 0.5 / (20 * 0.25) = 0.1, and scrollRate.y 1 becomes 0.5.
        maxUVOffset = new Vector2(0f, (uvMax - uvMin) * 0.5f);
        UVScale = maxUVOffset - minUVOffset;
        currentUVOffset = minUVOffset;
        uvDistanceFactor = UVScale.y / (sections * maxSectionLength);
        // A second call would scale scrollRate.y and halve the v range again.
        scrollRate.y *= UVScale.y;

        for (int i = 0; i < UVs.Length; i++)
        {
            // Halves the v range toward uvMin, so v = 1 becomes 0.5.
            UVs[i].y = (UVs[i].y - uvMin) * 0.5f + uvMin;
        }

        mesh.uv = UVs;
        renderer.material.renderQueue = 10000;
    }

    private void Update()
    {

            // Each pair after the head widens by 2 * growthRate * deltaTime and keeps its
            // midpoint. With width 1, growthRate 2 and deltaTime 0.01 the new width is 1.04. A
            // pair with zero width stays collapsed, because a zero vector normalises to zero.
            for (int i = 2; i < vertexCount; i += 2) // Going through "left" side
            {
                Vector3 relativePosition = originalVertices[i] - originalVertices[i + 1];
                relativePosition = relativePosition.normalized * (relativePosition.magnitude + (growthRate * Time.deltaTime));
                Vector3 previous = originalVertices[i];
                originalVertices[i] = originalVertices[i + 1] + relativePosition;
                originalVertices[i + 1] = previous - relativePosition;
            }

            // Pairs are handled front to back, so a move at the head pulls through the whole chain
            // in one frame. A segment longer than maxSectionLength is clamped, which drags the
            // vertex along. A shorter one shrinks by shrinkRate * deltaTime.
            for (int i = 2; i < vertexCount; i += 2)
            {
                // For “left" side, CULL
                Vector3 diff = originalVertices[i] - originalVertices[i - 2];
                if (diff.magnitude > maxSectionLength)
                {
                    diff = diff.normalized * maxSectionLength;
                    originalVertices[i] = originalVertices[i - 2] + diff;
                }
                else if (diff.magnitude > 0f)
                {
                    diff = diff.normalized * (diff.magnitude - (shrinkRate * Time.deltaTime));
                    originalVertices[i] = originalVertices[i - 2] + diff;
                }

                // For “right" side, CULL
                diff = originalVertices[i + 1] - originalVertices[i - 1];
                if (diff.magnitude > maxSectionLength)
                {
                    diff = diff.normalized * maxSectionLength;
                    originalVertices[i + 1] = originalVertices[i - 1] + diff;
                }
                else if (diff.magnitude > 0f)
                {
                    diff = diff.normalized * (diff.magnitude - (shrinkRate * Time.deltaTime));
                    originalVertices[i + 1] = originalVertices[i - 1] + diff;
                }
            }

            // Both branches write the displaced positions into vertices. In the editor the offset
            // is computed one vertex at a time.
            if (Mathfx.IsEditor)
            {
                for (int i = 0; i < vertexCount; i++)
                {
                    vertices[i] = waveGenerator.CalculateOffset(originalVertices[i]);
                }
            }
            else
            {
                WaveGenerator._CalculateOffsets(originalVertices, vertices, vertexCount, Vector3.zero);
            }

        mesh.vertices = vertices;
        mesh.bounds = new Bounds(currentPos, boundsSize);
        float vertDistance = 0f;

        if (currentPos != previousPos)
        {
            // This is the head's distance moved since the last UpdatePosition, multiplied by
            // deltaTime.
            vertDistance = (currentPos - previousPos).magnitude * Time.deltaTime;
        }

        currentUVOffset += scrollRate * Time.deltaTime;
        currentUVOffset.y += (vertDistance * uvDistanceFactor);

        // Wraps the offset back between minUVOffset and maxUVOffset in steps of UVScale.y. A NaN
        // offset instead logs in debug builds and pauses the editor through Debug.Break.
        if (!float.IsNaN(currentUVOffset.y) && !float.IsNaN(minUVOffset.y))
        {
            while (currentUVOffset.y < minUVOffset.y)
            {
                currentUVOffset.y += UVScale.y;
            }
        }
        else
        {
            if(Debug.isDebugBuild)
                Debug.Log("Nan Value encountered!!! Wake.cs Loop 1");
            Debug.Break();
        }

        if (!float.IsNaN(currentUVOffset.y) && !float.IsNaN(maxUVOffset.y))
        {
            while (currentUVOffset.y > maxUVOffset.y)
            {
                currentUVOffset.y -= UVScale.y;
            }
        }
        else
        {
            if(Debug.isDebugBuild)
                Debug.Log("Nan Value encountered!!! Wake.Cs Loop 2");
            Debug.Break();
        }

        // Scrolling the material offset animates the texture without touching the mesh UVs.
        renderer.material.mainTextureOffset = currentUVOffset;
    }

    private Vector3[] CreateVertices()
    {
        Vector3[] vertices = new Vector3[vertexCount];

        for (int i = 0; i < vertexCount; i++)
        {
            vertices[i] = new Vector3(0f, 0f, 0f);
        }

        return vertices;
    }

    private Vector2[] CreateUVs()
    {
        Vector2[] uvs = new Vector2[vertexCount];

        for (int i = 0; i < vertexCount; i++)
        {
            // u alternates 0 and 1 between left and right. v runs from 1 at the head to 0 at the
            // tail, so with 20 sections, vertex 10 (pair 5) gets 0.75.
            float u = i % 2;
            float v = 1f - (float)(i / 2) / (float)sections;
            uvs[i] = new Vector2(u, v);
        }

        return uvs;
    }

    private int[] CreateTriangles()
    {
        int[] triangles = new int[sections * 6];
        int them = 0;

        for (int i = 0; i < sections; i++)
        {
            // Each section makes two triangles, (me, me+1, me+2) and (me+1, me+3, me+2), spanning
            // the two vertex pairs.
            int me = i * 2;
            triangles[them++] = me;
            triangles[them++] = me + 1;
            triangles[them++] = me + 2;
            triangles[them++] = me + 1;
            triangles[them++] = me + 3;
            triangles[them++] = me + 2;
        }

        return triangles;
    }

    private Color[] CreateColours()
    {
        Color[] colours = new Color[vertexCount];

        for (int i = 0; i < vertexCount; i++)
        {
            // Alpha fades the same way as v, from 1 at the head pair to 0 at the tail.
            colours[i] = new Color(1f, 1f, 1f, 1f - (float)(i / 2) / (float)sections);
        }

        return colours;
    }

    public void UpdatePosition(Vector3 position, Vector3 velocity, float width)
    {
        previousPos = currentPos;
        currentPos = position;
        // Crossing with up gives a horizontal sideways direction. A velocity that is zero or
        // straight up gives a zero offset, so both head vertices land on position.
        Vector3 relativeVelocity = Vector3.Cross(velocity, Vector3.up);
        relativeVelocity.y = 0f;
        relativeVelocity = relativeVelocity.normalized * width;
        originalVertices[0] = currentPos + relativeVelocity;
        originalVertices[1] = currentPos - relativeVelocity;
    }

    public void ResetWake(Vector3 position)
    {
        // Collapses every vertex onto one point, so the trail does not stretch back from an old
        // location.
        for (int i = 0; i < vertexCount; i++)
        {
            originalVertices[i] = position;
        }
    }
}
