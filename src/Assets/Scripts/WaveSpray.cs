using UnityEngine;

public class WaveSpray : MonoBehaviour
{
	public bool leftHandSide = true;
	public int sections = 20;
	public int endSections = 4;
	private Vector3 boundsSize = new Vector3(400f, 100f, 100f);

	public Vector2 scrollRate = new Vector2(0.2f, 0f);

	private WaveGenerator waveGenerator;
	private Wave wave;
	private Mesh mesh;
	private Transform thisTransform;
	private Vector3[] originalVertices;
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
		GameObject gameObject = GameObject.FindWithTag("WaveGenerator");
		waveGenerator = (WaveGenerator)gameObject.GetComponent(typeof(WaveGenerator));
		GameObject gameObject2 = GameObject.FindWithTag("Wave");
		wave = (Wave)gameObject2.GetComponent(typeof(Wave));
		thisTransform = base.transform;
		startSections = sections - endSections;
		vertexCount = sections * 2 + 2;
		endVertexCount = endSections * 2;
		startVertexCount = vertexCount - endVertexCount;
		invEndSections = 1f / (float)endSections;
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
				x = (float)(i / 2) / (float)sections;
			}
			else
			{
				x = 1f - (float)(i / 2) / (float)sections;
			}
			float y = (float)(i % 2);
			array[i] = new Vector2(x, y);
		}
		return array;
	}

	private int[] CreateTriangles()
	{
		int[] array = new int[sections * 6 * 2];
		int num = 0;
		for (int i = 0; i < sections; i++)
		{
			int num2 = i * 2;
			array[(num++)] = num2;
			array[(num++)] = num2 + 1;
			array[(num++)] = num2 + 2;
			array[(num++)] = num2 + 1;
			array[(num++)] = num2 + 3;
			array[(num++)] = num2 + 2;
			array[(num++)] = num2;
			array[(num++)] = num2 + 2;
			array[(num++)] = num2 + 1;
			array[(num++)] = num2 + 1;
			array[(num++)] = num2 + 2;
			array[(num++)] = num2 + 3;
		}
		return array;
	}

	public void UpdatePositions(float startX, float endX, float waveHeight, float angleRatio)
	{
		float num = startX;
		float num2 = (endX - startX) / (float)startSections;
		float num3 = waveHeight * angleRatio;
		float num4 = 0f;
		float num5 = num3 / (float)startSections;
		int num8;
		int num9;
		int num10;
		int num11;
		int num12;
		if (leftHandSide)
		{
			num8 = 0;
			num9 = startVertexCount;
			num10 = startVertexCount;
			num11 = vertexCount;
			num12 = 2;
		}
		else
		{
			num8 = vertexCount - 2;
			num9 = endVertexCount - 2;
			num10 = endVertexCount - 2;
			num11 = -2;
			num12 = -2;
		}
		for (int i = num8; i != num9; i += num12)
		{
			Vector3 unmodifiedPeakPosition = wave.GetUnmodifiedPeakPosition(num);
			vertices[i] = waveGenerator.CalculateOffset(unmodifiedPeakPosition) - thisTransform.position;
			vertices[i + 1] = vertices[i];
			if (vertices[i].y < 0f)
			{
				vertices[i + 1].y = vertices[i + 1].y + num4 * 2f;
			}
			else
			{
				vertices[i + 1].y = vertices[i + 1].y + num4;
			}
			num += num2;
			num4 += num5;
		}
		int num13 = 1;
		if (vertices[num9 - num12].y < 0f)
		{
			num3 *= 2f;
		}
		for (int j = num10; j != num11; j += num12)
		{
			vertices[j] = vertices[j - num12];
			int num14 = j;
			vertices[num14].x = vertices[num14].x + num2;
			vertices[j + 1] = vertices[j];
			float num15 = (float)num13 * invEndSections;
			int num16 = j + 1;
			vertices[num16].y = vertices[num16].y + num3 * (1f - num15 * num15);
			num13++;
		}
		mesh.vertices = vertices;
		mesh.bounds = new Bounds(thisTransform.position, boundsSize);
	}

	public void InitialiseUVs()
	{
		float num = 1f;
		float num2 = 0f;
		UVs = mesh.uv;
		for (int i = 0; i < UVs.Length; i++)
		{
			if (UVs[i].x < num)
			{
				num = UVs[i].x;
			}
			if (UVs[i].x > num2)
			{
				num2 = UVs[i].x;
			}
		}
		minUVOffset = new Vector2(0f, 0f);
		maxUVOffset = new Vector2((num2 - num) * 0.5f, 0f);
		UVScale = maxUVOffset - minUVOffset;
		currentUVOffset = minUVOffset;
		scrollRate.x *= UVScale.x;
		for (int j = 0; j < UVs.Length; j++)
		{
			UVs[j].x = (UVs[j].x - num) * 0.5f + num;
		}
		mesh.uv = UVs;
	}

	public void ResetPosition()
	{
		for (int i = 0; i < vertexCount; i++)
		{
			vertices[i] = new Vector3(0f, 0f, 0f);
		}
		mesh.vertices = vertices;
		mesh.bounds = new Bounds(thisTransform.position, boundsSize);
	}
}
