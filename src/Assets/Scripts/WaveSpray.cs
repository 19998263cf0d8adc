/*
 * Builds and animates a spray ribbon that follows the crest of the shared Wave. Awake creates a
 * strip of paired vertices (base and top) with double-sided triangles. Each time UpdatePositions
 * is called, it lays the first startSections along the wave peak, displaced by
 * WaveGenerator.CalculateOffset, and tapers the last endSections to a point. leftHandSide mirrors
 * both the UVs and the direction the strip is filled. InitialiseUVs compresses the u range so
 * Update can scroll the texture offset and wrap it every half span.
 */
using UnityEngine;

public class WaveSpray : MonoBehaviour
{
	public bool leftHandSide = true;
	public int sections = 20;
	public int endSections = 4;
	/// <summary>
	/// Fixed box that is reassigned after every vertex write, so the strip keeps this large box.
	/// </summary>
	private Vector3 boundsSize = new Vector3(400f, 100f, 100f);

	public Vector2 scrollRate = new Vector2(0.2f, 0f);

	private WaveGenerator waveGenerator;
	private Wave wave;
	private Mesh mesh;
	private Transform thisTransform;
	private Vector3[] originalVertices;
	/// <summary>
	/// Derived in Awake from sections and endSections. With the defaults 20 and 4: 16 start
	/// sections, 42 vertices, 8 end vertices and 34 start vertices.
	/// </summary>
	private int startSections;
	private int vertexCount;
	private int startVertexCount;
	private int endVertexCount;
	private float invEndSections;
	private Vector2 UVScale;
	private Vector2 minUVOffset;
	private Vector2 maxUVOffset;
	private Vector2 currentUVOffset;
	private Vector3[] vertices;
	private Vector2[] UVs;

	private void Awake()
	{
		waveGenerator = (WaveGenerator)GameObject.FindWithTag("WaveGenerator").GetComponent(typeof(WaveGenerator));
		wave = (Wave)GameObject.FindWithTag("Wave").GetComponent(typeof(Wave));
		thisTransform = base.transform;
		startSections = sections - endSections;
		vertexCount = sections * 2 + 2;
		endVertexCount = endSections * 2;
		startVertexCount = vertexCount - endVertexCount;
		invEndSections = 1f / (float)endSections;
		// Adds the MeshFilter by name and then fetches it, so the mesh is created by this
		// component.
		base.gameObject.AddComponent("MeshFilter");
		MeshFilter meshFilter = (MeshFilter)base.GetComponent(typeof(MeshFilter));
		mesh = meshFilter.mesh;
		originalVertices = CreateVertices();
		mesh.vertices = originalVertices;
		mesh.uv = CreateUVs();
		mesh.triangles = CreateTriangles();
		mesh.normals = CreateNormals();
		vertices = mesh.vertices;
		UVs = mesh.uv;
		mesh.bounds = new Bounds(thisTransform.position, boundsSize);
		base.renderer.material.renderQueue = 30000;
	}

	private void Start()
	{
	}

	private void Update()
	{
		currentUVOffset += scrollRate * Time.deltaTime;
		if (currentUVOffset.x < minUVOffset.x)
		{
			currentUVOffset.x += UVScale.x;
		}
		if (currentUVOffset.x > maxUVOffset.x)
		{
			currentUVOffset.x -= UVScale.x;
		}
		base.renderer.material.mainTextureOffset = currentUVOffset;
	}

	private Vector3[] CreateVertices()
	{
		Vector3[] array = new Vector3[vertexCount];
		for (int i = 0; i < vertexCount; i++)
		{
			array[i] = new Vector3(0f, 0f, 0f);
		}
		return array;
	}

	private Vector3[] CreateNormals()
	{
		Vector3[] array = new Vector3[vertexCount];
		for (int i = 0; i < vertexCount; i++)
		{
			array[i] = new Vector3(0f, 0f, -1f);
		}
		return array;
	}

	private Vector2[] CreateUVs()
	{
		Vector2[] array = new Vector2[vertexCount];
		for (int i = 0; i < vertexCount; i++)
		{
			float x;
			if (leftHandSide)
			{
				// Vertices come in pairs that share a u: pair n gets u = n/sections, so with 20
				// sections u runs from 0 to 1. The right-hand strip runs from 1 to 0.
				x = (float)(i / 2) / (float)sections;
			}
			else
			{
				x = 1f - (float)(i / 2) / (float)sections;
			}
			// Even indices are base vertices (v 0) and odd indices are top vertices (v 1).
			float y = (float)(i % 2);
			array[i] = new Vector2(x, y);
		}
		return array;
	}

	private int[] CreateTriangles()
	{
		// Twelve indices per section: a front-facing quad and the same quad wound the other way,
		// so the strip shows from both sides.
		int[] triangles = new int[sections * 6 * 2];
		int index = 0;
		for (int i = 0; i < sections; i++)
		{
			int vertex = i * 2;
			triangles[(index++)] = vertex;
			triangles[(index++)] = vertex + 1;
			triangles[(index++)] = vertex + 2;
			triangles[(index++)] = vertex + 1;
			triangles[(index++)] = vertex + 3;
			triangles[(index++)] = vertex + 2;
			triangles[(index++)] = vertex;
			triangles[(index++)] = vertex + 2;
			triangles[(index++)] = vertex + 1;
			triangles[(index++)] = vertex + 1;
			triangles[(index++)] = vertex + 2;
			triangles[(index++)] = vertex + 3;
		}
		return triangles;
	}

	public void UpdatePositions(float startX, float endX, float waveHeight, float angleRatio)
	{
		float x = startX;
		// The start loop fills startSections + 1 pairs, so x runs from startX to exactly endX and
		// the top offset grows from 0 to sprayHeight.
		float xStep = (endX - startX) / (float)startSections;
		float sprayHeight = waveHeight * angleRatio;
		float height = 0f;
		float heightStep = sprayHeight / (float)startSections;
		int startFirst;
		int startEnd;
		int endFirst;
		int endEnd;
		int step;
		if (leftHandSide)
		{
			startFirst = 0;
			startEnd = startVertexCount;
			endFirst = startVertexCount;
			endEnd = vertexCount;
			step = 2;
		}
		else
		{
			// The right-hand strip fills the same layout backwards. With defaults, the start loop
			// covers pairs at 40 down to 8 and the end loop covers pairs at 6 down to 0.
			startFirst = vertexCount - 2;
			startEnd = endVertexCount - 2;
			endFirst = endVertexCount - 2;
			endEnd = -2;
			step = -2;
		}
		for (int i = startFirst; i != startEnd; i += step)
		{
			Vector3 unmodifiedPeakPosition = wave.GetUnmodifiedPeakPosition(x);
			vertices[i] = waveGenerator.CalculateOffset(unmodifiedPeakPosition) - thisTransform.position;
			vertices[i + 1] = vertices[i];
			// Where the crest lies below zero, the spray top is raised twice as far.
			if (vertices[i].y < 0f)
			{
				vertices[i + 1].y = vertices[i + 1].y + height * 2f;
			}
			else
			{
				vertices[i + 1].y = vertices[i + 1].y + height;
			}
			x += xStep;
			height += heightStep;
		}
		int section = 1;
		// Index startEnd - step is the last base vertex the start loop wrote; its sign decides
		// whether the tail also uses the doubled height.
		if (vertices[startEnd - step].y < 0f)
		{
			sprayHeight *= 2f;
		}
		for (int j = endFirst; j != endEnd; j += step)
		{
			// Each tail pair starts from the previous base vertex, moved one xStep further along.
			vertices[j] = vertices[j - step];
			vertices[j].x = vertices[j].x + xStep;
			vertices[j + 1] = vertices[j];
			// The tail height falls off as 1 - t². With 4 end sections, the tops sit at 0.9375,
			// 0.75, 0.4375 and 0 of sprayHeight, closing the tip.
			float t = (float)section * invEndSections;
			vertices[j + 1].y = vertices[j + 1].y + sprayHeight * (1f - t * t);
			section++;
		}
		mesh.vertices = vertices;
		mesh.bounds = new Bounds(thisTransform.position, boundsSize);
	}

	public void InitialiseUVs()
	{
		// Finds the u range of the current mesh so that it can be halved around minU.
		float minU = 1f;
		float maxU = 0f;
		UVs = mesh.uv;
		for (int i = 0; i < UVs.Length; i++)
		{
			if (UVs[i].x < minU)
			{
				minU = UVs[i].x;
			}
			if (UVs[i].x > maxU)
			{
				maxU = UVs[i].x;
			}
		}
		minUVOffset = new Vector2(0f, 0f);
		// For u 0..1 this gives u 0..0.5, a wrap range of 0.5, and scrollRate.x 0.2 becoming 0.1.
		// Each call halves the u span again and rescales scrollRate.x again.
		maxUVOffset = new Vector2((maxU - minU) * 0.5f, 0f);
		UVScale = maxUVOffset - minUVOffset;
		currentUVOffset = minUVOffset;
		scrollRate.x *= UVScale.x;
		for (int j = 0; j < UVs.Length; j++)
		{
			UVs[j].x = (UVs[j].x - minU) * 0.5f + minU;
		}
		mesh.uv = UVs;
	}

	public void ResetPosition()
	{
		// Collapses every vertex to the local origin, so the strip covers no area until
		// UpdatePositions is called again.
		for (int i = 0; i < vertexCount; i++)
		{
			vertices[i] = new Vector3(0f, 0f, 0f);
		}
		mesh.vertices = vertices;
		mesh.bounds = new Bounds(thisTransform.position, boundsSize);
	}
}
