/*
 * Keeps a strip of beach under the player and animates a wave-following shore mesh beside it.
 * Awake measures the left tile's mesh and lays three tiles side by side, one width apart. It also
 * builds a grid mesh spanning all three tiles, whose vertices Update moves through WaveGenerator
 * each frame. Update slides the whole object by one tile width whenever the player strays more
 * than a width from its centre, and pulses the grid's v coordinates over time. InitialiseUVs has
 * to run after Awake and before the first Update, because Update reads offsetUVs and minUV and
 * only InitialiseUVs fills them.
 */
using UnityEngine;

public class Beach : MonoBehaviour {
    public GameObject beachLeft;
    public GameObject beachMiddle;
    public GameObject beachRight;

    private WaveGenerator waveGenerator;
    private Transform thisTransform;

    public AudioSource cheerAudioSource;
    public AudioClip bigCheer;
    public AudioClip smallCheer;

    private Transform playerTransform;

    private float width;
    private float depth;

    private Mesh shoreMesh;
    /// <summary>
    /// Flat grid positions in local space, never changed after Awake, so each frame's wave offset
    /// is computed from these rather than from last frame's result.
    /// </summary>
    private Vector3[] originalVertices;
    private Vector2[] originalUVs;
    /// <summary>
    /// Each vertex's UV minus minUV, filled by InitialiseUVs; Update scales these to animate v.
    /// </summary>
    private Vector2[] offsetUVs;
    private int[] originalTriangles;

    public int cellsX = 10;
    public int cellsZ = 5;
    private int vertsX;
    private int vertsZ;
    private int vertexCount;

    private float stepX;
    private float stepZ;

    private float minX, maxX, minZ, maxZ;
    /// <summary>
    /// Fixed box assigned as the mesh bounds in Awake and every Update, instead of bounds computed
    /// from the vertices.
    /// </summary>
    private Vector3 boundsSize = new Vector3(400f, 100f, 100f);

    private float totalWidth;
    private float totalDepth;

    private Vector2 minUV;
    private Vector2 maxUV;

    private Vector3[] vertices;


    void Awake () {
		thisTransform = transform;

		if (!playerTransform) {
			GameObject player = GameObject.FindWithTag("Player");
			playerTransform = player.transform;
		}

		GameObject wave = GameObject.FindWithTag("WaveGenerator");
		waveGenerator = wave.GetComponent(typeof(WaveGenerator)) as WaveGenerator;

		MeshFilter filter = beachLeft.GetComponent(typeof(MeshFilter)) as MeshFilter;
		Mesh mesh = filter.mesh;

		// Tile width and depth come from the left tile's mesh bounds, so tile placement and grid
		// size scale with that mesh.
		width = mesh.bounds.max.x - mesh.bounds.min.x;
		depth = mesh.bounds.max.z - mesh.bounds.min.z;

		beachLeft.transform.localPosition = new Vector3(-width, 0f, 0f);
		beachRight.transform.localPosition = new Vector3(width, 0f, 0f);

		// The stored setting runs 0 to 100, with 100 when absent, and maps to a volume of 0 to 1.
		cheerAudioSource.volume = PlayerPrefs.GetInt("Speech", 100) / 100.0f;

		gameObject.AddComponent("MeshFilter");
		MeshFilter customFilter = GetComponent(typeof(MeshFilter)) as MeshFilter;

		shoreMesh = customFilter.mesh;

		vertsX = cellsX + 1;
		vertsZ = cellsZ + 1;

		// The grid spans three tile widths, from -1.5 to +1.5 widths, covering the left, middle
		// and right tiles; with the default 10 by 5 cells it has 11 by 6 = 66 vertices.
		stepX = (width * 3f) / cellsX;
		stepZ = depth / cellsZ;

		minX = width * -1.5f;
		maxX = width * 1.5f;

		minZ = depth * -0.5f;
		maxZ = depth * 0.5f;

		// Order matters: CreateVertices sets vertexCount, and CreateUVs reads originalVertices.
		originalVertices = CreateVertices();
		originalUVs = CreateUVs();
		originalTriangles = CreateTriangles();

		shoreMesh.vertices = originalVertices;
		shoreMesh.uv = originalUVs;
		shoreMesh.triangles = originalTriangles;
		// Working copy read back from the mesh; Update overwrites it with displaced positions each
		// frame.
		vertices = shoreMesh.vertices;

		shoreMesh.bounds = new Bounds(thisTransform.position, boundsSize);
	}

    void Update() {

        // Move beach gameobject with player
        float distance = Vector3.Dot(playerTransform.position - thisTransform.position, thisTransform.right);

        // Shifting by exactly one width pulls the player back toward the centre; e.g. with width
        // 50 and distance 60 the object moves 50 along right, leaving a distance of 10.
        if (distance > width) {
            Vector3 position = thisTransform.position;
            position += width * thisTransform.right;
            thisTransform.position = position;
        }

        if (distance < -width) {
            Vector3 position = thisTransform.position;
            position -= width * thisTransform.right;
            thisTransform.position = position;
        }

        // Move vertices and update bounds to match wave
        if (Mathfx.IsEditor) {
			// Each local vertex goes to world space, gets the wave offset there, and comes back to
			// local space.
			for (int i = 0; i < vertexCount; i++) {
				vertices[i] = waveGenerator.CalculateOffset (originalVertices [i] + thisTransform.position) - thisTransform.position;
			}
		}
		else {
			// Computes the same world-space offsets for all vertices in one call.
			WaveGenerator._CalculateOffsets(originalVertices, vertices, vertexCount, thisTransform.position);
		}

		shoreMesh.vertices = vertices;
		shoreMesh.bounds = new Bounds(thisTransform.position, boundsSize);

        // Update UV
        float uvFactor = Mathf.Sin(Time.time);
        // Maps sin from -1..1 to 0.6..1.0: sin 1 gives 0.6 + 2 * 0.5 * 0.4 = 1.0, and sin -1 gives
        // 0.6, repeating every 2π seconds.
        uvFactor = 0.6f + ((uvFactor + 1)* 0.5f * 0.4f);
        for (int i = 0; i < vertexCount; i++) {
            // Only v changes, rebuilt from offsetUVs each frame so the scaling never accumulates;
            // it squeezes the v range toward minUV.y by up to 40%.
            originalUVs[i].y = (minUV.y + (offsetUVs[i].y * uvFactor));
        }
        shoreMesh.uv = originalUVs;
    }



    public void PlayBigCheer() {
        // Stopping first makes the new cheer restart from the beginning and cuts off whichever
        // cheer was playing.
        cheerAudioSource.Stop();
        cheerAudioSource.clip = bigCheer;
        cheerAudioSource.Play();
    }

    public void PlaySmallCheer() {
        cheerAudioSource.Stop();
        cheerAudioSource.clip = smallCheer;
        cheerAudioSource.Play();
    }
    private Vector3[] CreateVertices () {
		vertexCount = vertsX * vertsZ;
		Vector3[] vertices = new Vector3[vertexCount];

		for (int z = 0; z < vertsZ; z++) {
			for (int x = 0; x < vertsX; x++) {
				// Row-major layout: index = z * vertsX + x, with x stepping up from minX and z
				// from minZ.
				vertices[z * vertsX + x] = new Vector3 (minX + x * stepX, 0f, minZ + z * stepZ);
			}
		}

		return vertices;
	}

	private Vector2[] CreateUVs () {
		Vector2[] uvs = new Vector2[vertexCount];

		totalWidth = maxX - minX;
		totalDepth = maxZ - minZ;

		for (int i = 0; i < vertexCount; i++) {
			// u falls from 1 at minX to 0 at maxX, and v from 1 at minZ to 0 at maxZ.
			float u = (maxX - originalVertices[i].x) / totalWidth;
			float v = (maxZ - originalVertices[i].z) / totalDepth;

			uvs[i] = new Vector2(u, v);
		}

		return uvs;
	}

	private int[] CreateTriangles () {
		int numIndices = ((cellsX * cellsZ) * 6);
		int[] indices = new int[numIndices];

		int c, d, index = 0;
		for (int z = 0; z < cellsZ; z++) {
			for (int x = 0; x < cellsX; x++) {
				// Six indices per cell: c is the cell's corner at lower x and z, c + 1 its
				// neighbour in x, d the corner diagonally opposite one row up, and d - 1 the
				// vertex above c. For cell (0,0) with vertsX 11, c is 0 and d is 12, giving
				// triangles (0,12,1) and (0,11,12).
				index = ((z * cellsX) + x) * 6;
				c = z * vertsX + x;
				d = c + vertsX + 1;

				indices[index++] = c;
				indices[index++] = d;
				indices[index++] = c + 1;

				indices[index++] = c;
				indices[index++] = d - 1;
				indices[index++] = d;
			}
		}

		return indices;
	}

	public void SetBeachMaterial (Material beachMaterial) {
		(beachLeft.GetComponent(typeof(MeshFilter)) as MeshFilter).renderer.material = beachMaterial;
		(beachMiddle.GetComponent(typeof(MeshFilter)) as MeshFilter).renderer.material = beachMaterial;
		(beachRight.GetComponent(typeof(MeshFilter)) as MeshFilter).renderer.material = beachMaterial;
	}

    public void InitialiseUVs() {
        // Min starts at 1 and max at 0, so any UV in the 0..1 range replaces them.
        minUV = new Vector2(1f, 1f);
        maxUV = new Vector2(0f, 0f);


        // Reads whatever UVs the mesh holds at call time, replacing the array built in Awake.
        originalUVs = shoreMesh.uv;
        for (int i = 0; i < originalUVs.Length; i++) {
            if (originalUVs[i].x < minUV.x) {
                minUV.x = originalUVs[i].x;
            }
            if (originalUVs[i].x > maxUV.x) {
                maxUV.x = originalUVs[i].x;
            }

            if (originalUVs[i].y < minUV.y) {
                minUV.y = originalUVs[i].y;
            }
            if (originalUVs[i].y > maxUV.y) {
                maxUV.y = originalUVs[i].y;
            }
        }

        offsetUVs = new Vector2[originalUVs.Length];
        for (int i = 0; i < originalUVs.Length; i++) {
            offsetUVs[i] = originalUVs[i] - minUV;
        }
        // Sets the render queue on this object's own renderer material.
        renderer.material.renderQueue = 5500;
    }
}
