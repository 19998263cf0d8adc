/*
 * Builds a flat ocean mesh that follows the player, displaces it with waves each update, and fits
 * a plane to the displaced surface for callers. Awake lays out a fine central grid. Coarser rings
 * whose spacing doubles outward surround it, and eight far skirt vertices close it off. Awake then
 * splits every vertex into three groups: wave-driven, interpolated and flat. InitialiseUVs must
 * run after Awake and before the first GetOceanPlane, because it sets the alpha factors and passes
 * those groups to the native plugin. Each GetOceanPlane call scrolls the texture, runs UpdateWaves
 * and samples four grid points around the centre.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class Ocean : MonoBehaviour
{
/// <summary>
/// Native entry points resolved from "__Internal". The ones this class calls run only when
/// Mathfx.IsEditor is false; in the editor the same work is done in C# inside UpdateWaves and
/// SortTriangleOrder.
/// </summary>
[DllImport("__Internal")]
	static extern	void	_InitialiseOcean( Vector3[] _originalVertices, int[] _modifiedVerts, InterpVertIndices[] _interpVerts, int[] _unmodifiedVerts, int _vertexCount, int _modifiedVertCount, int _interpVertCount, int _unmodifiedVertCount, int _triangleCount, float _minAlpha, float _maxAlpha, float _minAlphaDistance, float _maxAlphaDistance );

[DllImport("__Internal")]
	static extern	void	_UpdateWaves( Vector3[] vertices, Vector3 playerPos );
	[DllImport("__Internal")]
	static extern	void	_UpdateWavesColour( Vector3[] vertices, Color[] colours, Vector3 playerPos );

[DllImport("__Internal")]
	static extern	void	_SortTriangleOrder( Vector3[] vertices, int[] triangleIndices, Vector3 cameraPos);

	/// <summary>
	/// Awake overwrites centreWidth, centreDepth, cellsX and cellsZ in both branches of its
	/// platform check, so values set here or in the inspector are replaced.
	/// </summary>
	public float	centreWidth			= 16;
	public float	centreDepth			= 16;

	public int		cellsX				= 20;
	public int		cellsZ				= 36;
	/// <summary>
	/// Awake clamps this to the base-two log of the smaller of cellsX-4 and cellsZ-4. Zero means no
	/// rings are built and lodRings stays null.
	/// </summary>
	public int 		lodCount			= 4;
	/// <summary>
	/// How far the eight skirt vertices reach beyond the outermost ring, on every side.
	/// </summary>
	public float	superLodSize		= 200;

	/// <summary>
	/// Vertex alpha runs from minAlpha up to maxAlpha as beach distance grows. deltaAlpha and
	/// invDeltaAlphaDistance are derived from these in InitialiseUVs.
	/// </summary>
	public float	minAlpha			= 0;
	public float	maxAlpha			= 1;
	public float	minAlphaDistance	= 0;
	public float	maxAlphaDistance	= 30;
	float			deltaAlpha			= 1;

	Vector3			boundsSize			= new Vector3( 400, 100, 100 );

	GameCamera		gameCamera;
	Transform		cameraTransform;
	WaveGenerator	waveGenerator;
	Wave			wave;

	Mesh			mesh;

	int				vertsX;
	int				vertsZ;
	/// <summary>
	/// CalculateModifiedIndices sets these group sizes; modified, interpolated and unmodified
	/// always add up to vertexCount.
	/// </summary>
	int				modifiedVertexCount;
	int				interpVertexCount;
	int				unmodifiedVertexCount;
	int				vertexCount;

	/// <summary>
	/// Grid vertex that sits at the local origin; GetOffsetPosition starts every walk from here.
	/// </summary>
	int				centreIndex;

	float			stepX;
	float			stepZ;
	/// <summary>
	/// These start as the central grid's edges. CreateVertices pushes them outward once per ring
	/// and again for the skirt, so afterwards they bound the whole mesh, which CreateUVs relies on.
	/// </summary>
	float			minX;
	float			maxX;
	float			minZ;
	float			maxZ;
	float			totalWidth;
	float			totalDepth;
	Vector2			UVScale;
	float			uvFactorX;
	float			uvFactorZ;

	float			invDeltaAlphaDistance;

	/// <summary>
	/// Player position with y forced to zero, added to the local vertex positions so the mesh
	/// follows the player horizontally.
	/// </summary>
	Vector3			playerPosition;

	/// <summary>
	/// Local positions around the origin, computed once and never moved; vertices and colours are
	/// the working copies written back to the mesh each update.
	/// </summary>
	Vector3[]		originalVertices;
	Vector2[]		originalUVs;
	int[]			originalTriangles;
	int[]			invertedTriangles;
	int[]			modifiedVerts;
	InterpVertIndices[] interpVerts;
	int[]			unmodifiedVerts;
	LodRing[]		lodRings;

	Vector3[]		vertices;
	Color[]			colours;
	int[]			triangles;

	/// <summary>
	/// Frame counter for triangle re-sorting. Starting at 2 puts the first sort on the ninth
	/// UpdateWaves call; after that one sort happens every tenth call.
	/// </summary>
	int				loadDistribution	= 2;

	void Awake()
	{
		// Must run before IsEditor and MachineVersion are read just below.
		Mathfx.SetupMachine();

		// On a device reporting MachineVersion 0, the grid is 12 by 36 cells over 24 by 18 units;
		// everywhere else it is 20 by 68 cells over 48 by 24 units.
		if( !Mathfx.IsEditor && Mathfx.MachineVersion == 0 )
		{
			centreWidth		= 24;
			centreDepth		= 18;

			cellsX			= 12;
			cellsZ			= 36;
		}
		else
		{
			centreWidth		= 48;
			centreDepth		= 24;

			cellsX			= 20;
			cellsZ			= 68;
		}

		if( !this.gameCamera )
		{
			GameObject go	= GameObject.FindWithTag("MainCamera");
			this.gameCamera	= (GameCamera)go.GetComponent(typeof(GameCamera));
		}

		this.cameraTransform	= this.gameCamera.transform;

		GameObject go2			= GameObject.FindWithTag("WaveGenerator");
		this.waveGenerator		= (WaveGenerator)go2.GetComponent(typeof(WaveGenerator));

		GameObject go3			= GameObject.FindWithTag("Wave");
		this.wave				= (Wave)go3.GetComponent(typeof(Wave));

		// Rounds cellsX-4 and cellsZ-4 to powers of two, keeping the counts even so each ring
		// halves cleanly. For 20 and 68 cells this gives 16+4 and 64+4, max = min(4, 6) = 4. For
		// 12 and 36 it gives max = min(3, 5) = 3, so lodCount drops to 3.
		if( lodCount > 0 )
		{
			cellsX			= Mathf.ClosestPowerOfTwo( cellsX - 4 ) + 4;
			cellsZ			= Mathf.ClosestPowerOfTwo( cellsZ - 4 ) + 4;
			int max			= Mathf.Min( (int)Mathf.Log((cellsX-4), 2f), (int)Mathf.Log((cellsZ-4), 2f) );
			if( lodCount > max )
			{
				lodCount	= max;
			}
			lodRings		= new LodRing[lodCount];
		}

		vertsX				= cellsX + 1;
		vertsZ				= cellsZ + 1;

		stepX				= centreWidth / cellsX;
		stepZ				= centreDepth / cellsZ;

		// The depth range is lopsided: a quarter lies behind the origin and three quarters ahead.
		// With depth 24 the grid runs from -6 to 18 in z.
		minX				= -centreWidth	* 0.5f;
		maxX				= centreWidth	* 0.5f;
		minZ				= -centreDepth	* 0.25f;
		maxZ				= centreDepth	* 0.75f;

		this.gameObject.AddComponent("MeshFilter");
		MeshFilter mf		= (MeshFilter)GetComponent(typeof(MeshFilter));
		mesh				= mf.mesh;

		// Order matters here. CreateUVs reads originalVertices and the bounds widened by
		// CreateVertices. CreateTriangles and CalculateModifiedIndices need the ring offsets
		// filled in by CreateVertices. The inverted copy is made after sorting so it shares the
		// sorted order.
		originalVertices	= CreateVertices();
		originalUVs			= CreateUVs();
		originalTriangles	= CreateTriangles();
		SortOriginalTriangleOrder();
		CalculateModifiedIndices();
		invertedTriangles	= CreateInvertedTriangles( originalTriangles );

		mesh.vertices		= originalVertices;
		mesh.uv				= originalUVs;
		mesh.triangles		= originalTriangles;
		// Needs the wave component looked up above, since every vertex gets its default colour.
		mesh.colors			= CalculateColours();

        vertices			= mesh.vertices;
		triangles			= mesh.triangles;
        colours				= mesh.colors;

		// Bounds are set explicitly around playerPosition (still zero here) so culling follows the
		// moving mesh; UpdateWaves re-centres them on every call.
		mesh.bounds			= new Bounds( playerPosition, boundsSize );

		// Worked example for 21 by 69 vertices: centreIndex = 17*21+10 = 367. That vertex sits at
		// x = -24+10*2.4 = 0 and z = -6+17*(24/68) = 0.
		int centreX			= vertsX / 2;		//vertsX - 1 / 2
		int centreZ			= vertsZ / 4;		//vertsZ - 1 / 4
		centreIndex			= (centreZ * vertsX) + centreX;
	}

	void Start()
	{

	}

	public void InitialiseUVs()
	{
		// UVs span 0 to 1 across totalWidth and totalDepth. One world unit of movement therefore
		// shifts the texture by UVScale/total, and GetOceanPlane uses these factors for its
		// scrolling.
		UVScale				= renderer.material.mainTextureScale;

		uvFactorX			= UVScale.x / totalWidth;
		uvFactorZ			= UVScale.y / totalDepth;

		renderer.material.renderQueue = 5000;

		mesh.colors			= CalculateColours();
		colours				= mesh.colors;

		// If this method never runs, deltaAlpha stays 1 and invDeltaAlphaDistance stays 0, so the
		// editor path gives every vertex alpha minAlpha.
		deltaAlpha			= maxAlpha - minAlpha;
		invDeltaAlphaDistance = 1f / ( maxAlphaDistance - minAlphaDistance );

		if( !Mathfx.IsEditor )
		{
			// The vertex groups and alpha settings are handed to the native side once here; later
			// native calls only pass the per-frame arrays and the player position.
			_InitialiseOcean( originalVertices, modifiedVerts, interpVerts, unmodifiedVerts, vertexCount, modifiedVertexCount, interpVertexCount, unmodifiedVertexCount, originalTriangles.Length, minAlpha, maxAlpha, minAlphaDistance, maxAlphaDistance );
		}
	}

	void Update()
	{

	}

	/// <summary>
	/// Editor path: modified vertices come first, then interpolated ones, then flat ones, then
	/// alpha. This order is required because every interpolated vertex averages two modified
	/// neighbours, so they must already hold this frame's values.
	/// </summary>
	void UpdateWaves()
	{
		if( Mathfx.IsEditor )
		{
			for( int m = 0; m < modifiedVertexCount; m ++ )
			{
				VertexData vData	= waveGenerator.CalculateColourOffset( originalVertices[modifiedVerts[m]] + playerPosition );

				vertices[modifiedVerts[m]]	= vData.position;
				colours[modifiedVerts[m]]	= vData.colour;
			}

			for( int i = 0; i < interpVertexCount; i ++ )
			{
				// Each interpolated vertex is kept at the midpoint of its two neighbours. It
				// therefore lies on the straight edge of the coarser triangle beside it, which
				// only spans those two neighbours, and no gap opens along the seam.
				vertices[interpVerts[i].index] = ( vertices[interpVerts[i].interp1] + vertices[interpVerts[i].interp2] ) * 0.5f;
				colours[interpVerts[i].index] = Color.Lerp( colours[interpVerts[i].interp1], colours[interpVerts[i].interp2], 0.5f );
			}

			for( int u = 0; u < unmodifiedVertexCount; u ++ )
			{
				// The outermost ring and the skirt never take waves; they only follow the player.
				vertices[unmodifiedVerts[u]] = originalVertices[unmodifiedVerts[u]] + playerPosition;
			}

			for( int c = 0; c < vertexCount; c ++ )
			{
				float alphaDist		= waveGenerator.GetBeachDistance( vertices[c] + playerPosition );
				// With the defaults (alpha 0 to 1, distances 0 to 30), a beach distance of 15
				// gives 0+1*clamp01(15/30) = 0.5. A distance of 45 clamps to 1.
				float newAlpha		= minAlpha + deltaAlpha * Mathf.Clamp01( alphaDist * invDeltaAlphaDistance );
				colours[c].a		= newAlpha;
			}
		}
		else
		{
			_UpdateWavesColour( vertices, colours, playerPosition );
		}

		mesh.vertices		= vertices;
		mesh.colors			= colours;

		// The camera-distance sort is expensive, so it runs once every ten calls rather than every
		// frame.
		if( loadDistribution == 10 )
		{
			SortTriangleOrder( vertices, triangles, cameraTransform.position );
			mesh.triangles		= triangles;
			loadDistribution	= 0;
		}
		loadDistribution	++;

		mesh.bounds			= new Bounds( playerPosition, boundsSize );
	}

	/// <summary>
	/// Vertex layout: the grid comes first in row-major order (index = z*vertsX + x), then each
	/// ring as a closed loop, then eight skirt vertices. With 21 by 69 grid vertices and four
	/// rings, the count is 1449 + 96 + 56 + 36 + 26 + 8 = 1671.
	/// </summary>
	Vector3[] CreateVertices()
	{
		vertexCount		= vertsX * vertsZ;

		for( int i = 0; i < lodCount; i ++ )
		{
			lodRings[i].indexOffset		= vertexCount;

			if( i == 0 )
			{
				// Each ring's cells are twice as wide as the inner ones, and the ring reaches one
				// of its own steps further out. A side of 21 inner vertices (20 cells plus 2 extra
				// on each side = 24 fine steps) becomes 12 coarse cells, or 13 vertices, which
				// equals 21/2+3.
				lodRings[i].vertsX		= vertsX / 2 + 3;
				lodRings[i].vertsZ		= vertsZ / 2 + 3;
			}
			else
			{
				lodRings[i].vertsX		= lodRings[i-1].vertsX / 2 + 3;
				lodRings[i].vertsZ		= lodRings[i-1].vertsZ / 2 + 3;
			}
			// Perimeter count with each corner counted once: (13+37-2)*2 = 96 for the first ring
			// of the 21 by 69 grid.
			lodRings[i].vertexCount		= ( lodRings[i].vertsX + lodRings[i].vertsZ - 2 ) * 2;
			vertexCount					+= lodRings[i].vertexCount;
		}

		vertexCount += 8;

		Vector3[] vertArray = new Vector3[vertexCount];

		int index		= 0;

		for( int z = 0; z < vertsZ; z ++ )
		{
			for( int x = 0; x < vertsX; x ++ )
			{
				vertArray[index] = new Vector3( (minX + (x * stepX)), 0, (minZ + (z * stepZ)) );
				index ++;
			}
		}

		for( int l = 0; l < lodCount; l ++ )
		{
			// Ring l is spaced 2^(l+1) grid steps apart, and the running bounds grow by one ring
			// step on each side.
			lodRings[l].stepX	= stepX * Mathf.Pow( 2, (l + 1) );
			lodRings[l].stepZ	= stepZ * Mathf.Pow( 2, (l + 1) );

			minX			-= lodRings[l].stepX;
			maxX			+= lodRings[l].stepX;
			minZ			-= lodRings[l].stepZ;
			maxZ			+= lodRings[l].stepZ;

			float x			= minX;
			float z			= minZ;

			// Each loop starts at the corner (minX, minZ) and walks +x along the bottom, +z up the
			// right, -x along the top and -z down the left. Every side stops one short so the next
			// side places the corner, and the last vertex sits just above the start.
			index = lodRings[l].indexOffset;
			for( int a = 0; a < lodRings[l].vertsX - 1; a ++ )
			{
				vertArray[index] = new Vector3( x, 0, z );
				x				+= lodRings[l].stepX;
				index			++;
			}
			for( int b = 0; b < lodRings[l].vertsZ - 1; b ++ )
			{
				vertArray[index] = new Vector3( x, 0, z );
				z				+= lodRings[l].stepZ;
				index			++;
			}
			for( int c = 0; c < lodRings[l].vertsX - 1; c ++ )
			{
				vertArray[index] = new Vector3( x, 0, z );
				x				-= lodRings[l].stepX;
				index			++;
			}
			for( int d = 0; d < lodRings[l].vertsZ - 1; d ++ )
			{
				vertArray[index] = new Vector3( x, 0, z );
				z				-= lodRings[l].stepZ;
				index			++;
			}
		}

		index = vertexCount - 8;

		// The skirt is four rows of two vertices, at minZ-superLodSize, minZ, maxZ and
		// maxZ+superLodSize, each reaching superLodSize past minX and maxX.
		vertArray[index++]	= new Vector3( (minX - superLodSize),	0, (minZ - superLodSize) );
		vertArray[index++]	= new Vector3( (maxX + superLodSize),	0, (minZ - superLodSize) );

		vertArray[index++]	= new Vector3( (minX - superLodSize),	0,	minZ );
		vertArray[index++]	= new Vector3( (maxX + superLodSize),	0,	minZ );

		vertArray[index++]	= new Vector3( (minX - superLodSize),	0,	maxZ );
		vertArray[index++]	= new Vector3( (maxX + superLodSize),	0,	maxZ );

		vertArray[index++]	= new Vector3( (minX - superLodSize),	0, (maxZ + superLodSize) );
		vertArray[index]	= new Vector3( (maxX + superLodSize),	0, (maxZ + superLodSize) );

		// After this the bounds cover the whole mesh, so CreateUVs maps it onto a single 0 to 1 UV
		// range.
		minX				-= superLodSize;
		minZ				-= superLodSize;
		maxX				+= superLodSize;
		maxZ				+= superLodSize;

		return vertArray;
	}

	Vector2[] CreateUVs()
	{
		Vector2[] uvArray = new Vector2[vertexCount];

		totalWidth	= (maxX - minX);
		totalDepth	= (maxZ - minZ);

		for( int i = 0; i < vertexCount; i ++ )
		{
			// This works out to (x-minX)/totalWidth: a vertex at minX gets U = 0 and one at maxX
			// gets U = 1.
			float U		= 1.0f - ((maxX - originalVertices[i].x) / totalWidth);
			float V		= 1.0f - ((maxZ - originalVertices[i].z) / totalDepth);

			uvArray[i]	= new Vector2( U, V );
		}

		return uvArray;
	}

	/// <summary>
	/// The count is in indices, not triangles: 6 per grid cell (20*68*6 = 8160 for the large grid).
	/// Each ring adds 2*(vertsX+vertsZ-4) stitching quads of 6 indices, and the four skirt quads
	/// add 24. The fill order must produce exactly this count, or the array is over- or
	/// under-filled.
	/// </summary>
	int[] CreateTriangles()
	{
		int triangleCount	= cellsX * cellsZ * 6;

		for( int l = 0; l < lodCount; l ++ )
		{
			triangleCount += (((lodRings[l].vertsX + lodRings[l].vertsZ) - 4) * 12);
		}

		triangleCount		+= 24;

		int[] triangleIndices = new int[triangleCount];

		int vertA;
		int vertB;
		int vertC;
		int vertD;
		int triangleOffset = 0;

		for( int z = 0; z < cellsZ; z ++ )
		{
			for( int x = 0; x < cellsX; x ++ )
			{
				// The two triangles of a cell share the diagonal from vertA to its upper-right
				// corner vertD.
				triangleOffset	= ((z * cellsX) + x) * 6;
				vertA			= z * vertsX + x;
				vertD			= vertA + vertsX + 1;

				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertA + 1;

				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD - 1;
				triangleIndices[triangleOffset++]	= vertD;
			}
		}
		// Every stitching quad joins two consecutive vertices of the outer ring to two inner
		// vertices two apart, so one coarse cell borders two inner cells. The inner vertex it
		// skips becomes an interpolated vertex in CalculateModifiedIndices.
		for( int l = 0; l < lodCount; l ++ )
		{
			if( l == 0 )
			{
				// Corner quad: the ring's corner, its next vertex, its last vertex (just above the
				// corner on the left side) and the grid's corner vertex 0.
				vertB		= lodRings[l].indexOffset;
				vertC		= lodRings[l].indexOffset + 1;
				vertA		= lodRings[l].indexOffset + lodRings[l].vertexCount - 1;
				vertD		= 0;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertC;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;

				// Bottom edge: for a = 0 this joins ring vertices offset+1 and offset+2 to grid
				// vertices 0 and 2.
				for( int a = 0; a < lodRings[l].vertsX - 3; a ++ )
				{
					vertB		= lodRings[l].indexOffset + a + 1;
					vertC		= vertB + 1;
					vertA		= a * 2;
					vertD		= vertA + 2;

					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertD;
					triangleIndices[triangleOffset++]	= vertC;
					
					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertA;
					triangleIndices[triangleOffset++]	= vertD;
				}

				vertB		= lodRings[l].indexOffset + lodRings[l].vertsX - 2;
				vertC		= vertB + 1;
				vertA		= vertsX - 1;
				vertD		= vertB + 2;
				
				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertC;
				
				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;

				for( int b = 0; b < lodRings[l].vertsZ - 3; b ++ )
				{
					// Right edge: grid index b*2*vertsX + vertsX-1 climbs the last column two rows
					// per quad.
					vertB		= b * 2 * vertsX + vertsX - 1;
					vertC		= lodRings[l].indexOffset + lodRings[l].vertsX + b;
					vertA		= vertB + 2 * vertsX;
					vertD		= vertC + 1;

					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertD;
					triangleIndices[triangleOffset++]	= vertC;
					
					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertA;
					triangleIndices[triangleOffset++]	= vertD;
				}

				vertB		= vertsX * vertsZ - 1;
				vertC		= lodRings[l].indexOffset + lodRings[l].vertsX + lodRings[l].vertsZ - 3;
				vertA		= vertC + 2;
				vertD		= vertC + 1;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertC;
				
				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;

				for( int b = 0; b < lodRings[l].vertsX - 3; b ++ )
				{
					// Top edge: grid indices fall from vertsX*vertsZ-3 by two per quad, walking
					// left along the top row while the ring walks its top side.
					vertB		= vertsX * vertsZ - 2 * b - 3;
					vertC		= vertB + 2;
					vertA		= lodRings[l].indexOffset + lodRings[l].vertsX + lodRings[l].vertsZ + b;
					vertD		= vertA - 1;

					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertD;
					triangleIndices[triangleOffset++]	= vertC;
					
					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertA;
					triangleIndices[triangleOffset++]	= vertD;
				}

				vertB		= lodRings[l].indexOffset + 2 * lodRings[l].vertsX + lodRings[l].vertsZ - 2;
				vertC		= vertsX * (vertsZ - 1);
				vertA		= vertB - 1;
				vertD		= vertB - 2;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertC;
				
				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;

				for( int b = 0; b < lodRings[l].vertsZ - 3; b ++ )
				{
					vertB		= lodRings[l].indexOffset + 2 * lodRings[l].vertsX + lodRings[l].vertsZ - 1 + b;
					vertC		= vertsX * (vertsZ - 3 - 2 * b);
					vertA		= vertB - 1;
					vertD		= vertC + 2 * vertsX;

					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertD;
					triangleIndices[triangleOffset++]	= vertC;
					
					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertA;
					triangleIndices[triangleOffset++]	= vertD;
				}
			}
			else
			{
				// Outer rings stitch to the previous ring rather than the grid, with the same
				// corner-plus-four-sides pattern, stepping two vertices at a time along the inner
				// loop.
				vertB		= lodRings[l].indexOffset;
				vertC		= lodRings[l].indexOffset + 1;
				vertA		= lodRings[l].indexOffset + lodRings[l].vertexCount - 1;
				vertD		= lodRings[l-1].indexOffset;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertC;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;

				for( int j = 0; j < lodRings[l].vertsX - 3; j ++ )
				{
					vertB		= lodRings[l].indexOffset + j + 1;
					vertC		= vertB + 1;
					vertA		= lodRings[l-1].indexOffset + j * 2;
					vertD		= vertA + 2;

					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertD;
					triangleIndices[triangleOffset++]	= vertC;
					
					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertA;
					triangleIndices[triangleOffset++]	= vertD;
				}

				vertB		= lodRings[l].indexOffset + lodRings[l].vertsX - 2;
				vertC		= vertB + 1;
				vertA		= lodRings[l-1].indexOffset + lodRings[l-1].vertsX - 1;
				vertD		= vertB + 2;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertC;
				
				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;

				for( int e = 0; e < lodRings[l].vertsZ - 3; e ++ )
				{
					vertB		= lodRings[l-1].indexOffset + lodRings[l-1].vertsX - 1 + e * 2;
					vertC		= lodRings[l].indexOffset + lodRings[l].vertsX + e;
					vertA		= vertB + 2;
					vertD		= vertC + 1;

					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertD;
					triangleIndices[triangleOffset++]	= vertC;
					
					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertA;
					triangleIndices[triangleOffset++]	= vertD;
				}

				vertB		= lodRings[l-1].indexOffset + lodRings[l-1].vertsX + lodRings[l-1].vertsZ - 2;
				vertC		= lodRings[l].indexOffset + lodRings[l].vertsX + lodRings[l].vertsZ - 3;
				vertA		= vertC + 2;
				vertD		= vertC + 1;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertC;
				
				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;

				for( int g = 0; g < lodRings[l].vertsX - 3; g ++ )
				{
					vertB		= lodRings[l-1].indexOffset + lodRings[l-1].vertsX + lodRings[l-1].vertsZ + g * 2;
					vertC		= vertB - 2;
					vertA		= lodRings[l].indexOffset + lodRings[l].vertsX + lodRings[l].vertsZ + g;
					vertD		= vertA - 1;

					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertD;
					triangleIndices[triangleOffset++]	= vertC;
					
					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertA;
					triangleIndices[triangleOffset++]	= vertD;
				}

				vertB		= lodRings[l].indexOffset + 2 * lodRings[l].vertsX + lodRings[l].vertsZ - 2;
				vertC		= lodRings[l-1].indexOffset + 2 * lodRings[l-1].vertsX + lodRings[l-1].vertsZ - 3;
				vertA		= vertB - 1;
				vertD		= vertB - 2;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertC;
				
				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;

				// The left side loop runs one quad fewer. The closing quad below reaches the inner
				// ring's first vertex, because that ring's loop wraps back to its indexOffset.
				for( int b = 0; b < lodRings[l].vertsZ - 4; b ++ )
				{
					vertB		= lodRings[l].indexOffset + 2 * lodRings[l].vertsX + lodRings[l].vertsZ - 1 + b;
					vertC		= lodRings[l-1].indexOffset + 2 * lodRings[l-1].vertsX + lodRings[l-1].vertsZ - 1 + b * 2;
					vertA		= vertB - 1;
					vertD		= vertC - 2;

					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertD;
					triangleIndices[triangleOffset++]	= vertC;
					
					triangleIndices[triangleOffset++]	= vertB;
					triangleIndices[triangleOffset++]	= vertA;
					triangleIndices[triangleOffset++]	= vertD;
				}

				vertB		= lodRings[l].indexOffset + 2 * (lodRings[l].vertsX + lodRings[l].vertsZ) - 5;
				vertC		= lodRings[l-1].indexOffset;
				vertA		= vertB - 1;
				vertD		= lodRings[l-1].indexOffset + 2 * (lodRings[l-1].vertsX + lodRings[l-1].vertsZ) - 6;

				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertD;
				triangleIndices[triangleOffset++]	= vertC;
				
				triangleIndices[triangleOffset++]	= vertB;
				triangleIndices[triangleOffset++]	= vertA;
				triangleIndices[triangleOffset++]	= vertD;
			}
		}

		// Skirt quads: bottom strip (last eight minus 8 to minus 5) and top strip (minus 4 to
		// minus 1), both spanning the full width.
		vertB				= vertexCount - 8;
		vertC				= vertexCount - 7;
		vertA				= vertexCount - 6;
		vertD				= vertexCount - 5;

		triangleIndices[triangleOffset++]	= vertB;
		triangleIndices[triangleOffset++]	= vertD;
		triangleIndices[triangleOffset++]	= vertC;
		
		triangleIndices[triangleOffset++]	= vertB;
		triangleIndices[triangleOffset++]	= vertA;
		triangleIndices[triangleOffset++]	= vertD;

		vertB				= vertexCount - 4;
		vertC				= vertexCount - 3;
		vertA				= vertexCount - 2;
		vertD				= vertexCount - 1;

		triangleIndices[triangleOffset++]	= vertB;
		triangleIndices[triangleOffset++]	= vertD;
		triangleIndices[triangleOffset++]	= vertC;
		
		triangleIndices[triangleOffset++]	= vertB;
		triangleIndices[triangleOffset++]	= vertA;
		triangleIndices[triangleOffset++]	= vertD;

		vertB				= vertexCount - 6;
		vertA				= vertexCount - 4;

		// The left and right skirt quads attach to the corners of the outermost ring, or to the
		// grid's corners when there are no rings.
		if( lodCount == 0 )
		{
			vertC			= 0;
			vertD			= vertsX * (vertsZ - 1);
		}
		else
		{
			vertC			= lodRings[lodCount-1].indexOffset;
			vertD			= lodRings[lodCount-1].indexOffset + (lodRings[lodCount-1].vertsX - 1) * 2 + lodRings[lodCount-1].vertsZ - 1;
		}

		triangleIndices[triangleOffset++]	= vertB;
		triangleIndices[triangleOffset++]	= vertD;
		triangleIndices[triangleOffset++]	= vertC;
		
		triangleIndices[triangleOffset++]	= vertB;
		triangleIndices[triangleOffset++]	= vertA;
		triangleIndices[triangleOffset++]	= vertD;

		vertC				= vertexCount - 5;
		vertD				= vertexCount - 3;

		if( lodCount == 0 )
		{
			vertB			= vertsX - 1;
			vertA			= vertsX * vertsZ - 1;
		}
		else
		{
			vertB			= lodRings[lodCount-1].indexOffset + lodRings[lodCount-1].vertsX - 1;
			vertA			= lodRings[lodCount-1].indexOffset + lodRings[lodCount-1].vertsX - 1 + lodRings[lodCount-1].vertsZ - 1;
		}

		triangleIndices[triangleOffset++]	= vertB;
		triangleIndices[triangleOffset++]	= vertD;
		triangleIndices[triangleOffset++]	= vertC;
		
		triangleIndices[triangleOffset++]	= vertB;
		triangleIndices[triangleOffset++]	= vertA;
		triangleIndices[triangleOffset++]	= vertD;

		return triangleIndices;
	}

	Color[] CalculateColours()
	{
		Color[] coloursArray	= new Color[vertexCount];

		// Every vertex starts as the wave's default colour; UpdateWaves later overwrites colour
		// and alpha.
		for( int i = 0; i < vertexCount; i ++ )
		{
			coloursArray[i]	= wave.defaultColour;
		}

		return coloursArray;
	}

	/// <summary>
	/// Splits vertices into three groups: wave-driven, midpoint-interpolated and flat. With no
	/// rings, only the grid border and skirt stay flat and nothing is interpolated.
	/// </summary>
	void CalculateModifiedIndices()
	{
		if( lodCount == 0 )
		{
			unmodifiedVertexCount	= (8) + ((vertsX - 1) * 2) + ((vertsZ - 1) * 2);
			modifiedVertexCount		= vertexCount - unmodifiedVertexCount;
		}
		else
		{
			unmodifiedVertexCount	= (8) + (lodRings[lodCount-1].vertexCount);
			// For 21 by 69 with four rings: modified = 19*67 + 88 + (48+28+18) = 1455, unmodified
			// = 8 + 26 = 34, interpolated = 1671 - 1455 - 34 = 182.
			modifiedVertexCount		= (vertsX - 2) * (vertsZ - 2) + vertsX + vertsZ - 2;

			for( int i = 0; i < lodCount - 1; i ++ )
			{
				modifiedVertexCount	+= lodRings[i].vertexCount / 2;
			}
		}
		interpVertexCount		= vertexCount - modifiedVertexCount - unmodifiedVertexCount;

		modifiedVerts			= new int[modifiedVertexCount];
		interpVerts				= new InterpVertIndices[interpVertexCount];
		unmodifiedVerts			= new int[unmodifiedVertexCount];

		int index				= 0;
		int interpIndex			= 0;
		int unmodifiedIndex		= 0;

		int zOffset				= vertsX * (vertsZ - 1);

		if( lodCount == 0 )
		{
			for( int i = 0; i < vertexCount; i ++ )
			{
				if( i < vertsX || i >= zOffset || i % vertsX == 0 || i % vertsX == cellsX || i >= vertexCount - 8 )
				{
					unmodifiedVerts[unmodifiedIndex ++] = i;
				}
				else
				{
					modifiedVerts[index ++] = i;
				}
			}
		}
		else
		{
			// In this branch cellsX and cellsZ are even, so vertsX and vertsZ are odd. An even
			// index on the bottom row, top row or either side column is therefore a border vertex
			// the next ring stitches to. Odd ones are the skipped midpoints.
			for( int i = 0; i < vertsX * vertsZ; i ++ )
			{
				if( i < vertsX || i >= zOffset )
				{
					if( i % 2 == 0 )
					{
						modifiedVerts[index ++] = i;
					}
					else
					{
						interpVerts[interpIndex].index		= i;
						interpVerts[interpIndex].interp1	= i - 1;
						interpVerts[interpIndex].interp2	= i + 1;
						interpIndex ++;
					}
				}
				else if( (i % vertsX == 0) || (i % vertsX == cellsX) )
				{
					if( i % 2 == 0 )
					{
						modifiedVerts[index ++] = i;
					}
					else
					{
						interpVerts[interpIndex].index		= i;
						interpVerts[interpIndex].interp1	= i - vertsX;
						interpVerts[interpIndex].interp2	= i + vertsX;
						interpIndex ++;
					}
				}
				else
				{
					modifiedVerts[index ++] = i;
				}
			}
			// Ring offsets share the parity of vertsX*vertsZ, which is odd, because each ring
			// count is even. Odd absolute indices are thus the even positions along each loop, the
			// ones the next ring stitches to.
			for( int j = 0; j < lodCount - 1; j ++ )
			{
				for( int i = lodRings[j].indexOffset; i < lodRings[j+1].indexOffset; i ++ )
				{
					if( i % 2 == 1 )
					{
						modifiedVerts[index ++] = i;
					}
					else
					{
						interpVerts[interpIndex].index		= i;
						interpVerts[interpIndex].interp1	= i - 1;
						// A ring is a closed loop, so the last vertex's second neighbour wraps to
						// the ring's first vertex.
						if( i + 1 == lodRings[j+1].indexOffset )
						{
							interpVerts[interpIndex].interp2	= lodRings[j].indexOffset;
						}
						else
						{
							interpVerts[interpIndex].interp2	= i + 1;
						}
						interpIndex ++;
					}
				}
			}
			for( int i = lodRings[lodCount-1].indexOffset; i < lodRings[lodCount-1].indexOffset + lodRings[lodCount-1].vertexCount; i ++ )
			{
				unmodifiedVerts[unmodifiedIndex ++] = i;
			}
			for( int i = vertexCount - 8; i < vertexCount; i ++ )
			{
				unmodifiedVerts[unmodifiedIndex ++] = i;
			}
		}
	}

	/// <summary>
	/// playerPosition is set before UpdateWaves so this frame's waves are built around it. The four
	/// samples then read those fresh vertices.
	/// </summary>
	public OceanPlane GetOceanPlane( Vector3 position, Vector3 forwardOffset, Vector3 rightOffset )
	{
		playerPosition		= position;
		playerPosition.y	= 0;

		// The texture moves with the player at the same rate the mesh does, so it appears fixed in
		// the world while the mesh follows along.
		Vector2 offset		= new Vector2( playerPosition.x * uvFactorX, playerPosition.z * uvFactorZ );
		renderer.material.mainTextureOffset = offset;

		UpdateWaves();

		OceanPlane plane	= new OceanPlane();
		Vector3 forward		= GetOffsetPosition( forwardOffset );
		Vector3 backward	= GetOffsetPosition( -forwardOffset );
		Vector3 right		= GetOffsetPosition( rightOffset );
		Vector3 left		= GetOffsetPosition( -rightOffset );

		plane.position			= ( forward + backward + right + left ) / 4f;
		// With forwardOffset along +z and rightOffset along +x, (0,0,1)×(1,0,0) = (0,1,0), so the
		// normal points up.
		plane.normal			= Vector3.Cross( (forward - backward), (right - left) );
		plane.normal.Normalize();
		
		return plane;
	}

	/// <summary>
	/// Walks grid vertices from centreIndex, summing their current x spacing until |offset.x| is
	/// covered, then does the same along z. The result is the lower corner of a cell plus fractions
	/// across it. It then blends three corners of that cell to get a point on the displaced
	/// surface.
	/// </summary>
	Vector3 GetOffsetPosition( Vector3 offset )
	{
		int index			= centreIndex;
		float dx			= 0, offsetX	= 0, absX		= Mathf.Abs(offset.x);
		if( !float.IsNaN(offsetX) && !float.IsNaN(absX) )
		{
			while( offsetX < absX )
			{
				if( offset.x >= 0 )
				{
					dx			= Mathf.Abs( vertices[index].x - vertices[index + 1].x );
					offsetX		+= dx;
					index		+= 1;
				}
				else
				{
					dx			= Mathf.Abs( vertices[index].x - vertices[index - 1].x );
					offsetX		+= dx;
					index		-= 1;
				}
			}
		}
		else
		{
			if( Debug.isDebugBuild )
			{
				Debug.Log( "Nan Value encountered!!! Ocean.cs 1" );
			}
			Debug.Break();
		}

		// Example with spacing 2.4 and offset.x = 3: the walk stops at 4.8, giving overshoot
		// (4.8-3)/2.4 = 0.75, so fracX = 0.25 from index centre+1 (2.4 + 0.25*2.4 = 3). For -3 it
		// stops at centre-2 with fracX 0.75 (-4.8 + 1.8 = -3).
		float	fracX = 0;
		if( dx > 0 )
		{
			fracX	= ( offsetX - absX ) / dx;
		}

		if( offset.x >= 0 )
		{
			fracX	= 1 - fracX;
			index	-= 1;
		}

		float dz	= 0, offsetZ = 0, absZ = Mathf.Abs(offset.z);
		if( !float.IsNaN(offsetX) && !float.IsNaN(absX) )
		{
			while( offsetZ < absZ )
			{
				if( offset.z >= 0 )
				{
					dz			= Mathf.Abs( vertices[index].z - vertices[index + vertsX].z );
					offsetZ		+= dz;
					index		+= vertsX;
				}
				else
				{
					dz			= Mathf.Abs( vertices[index].z - vertices[index - vertsX].z );
					offsetZ		+= dz;
					index		-= vertsX;
				}
			}
		}
		else
		{
			if( Debug.isDebugBuild )
			{
				Debug.Log( "Nan Value encountered!!! Ocean.cs 2" );
			}
			Debug.Break();
		}

		float	fracZ = 1;
		if( dz > 0 )
		{
			fracZ	= ( offsetZ - absZ ) / dz;
		}

		if( offset.z >= 0 )
		{
			fracZ	= 1 - fracZ;
			index	-= vertsX;
		}

		Vector3 origin;
		Vector3 neighbour1;
		Vector3 neighbour2;

		// The cell's diagonal runs from index to index+1+vertsX. Both cases blend from one
		// off-diagonal corner, and the fraction on the axis that corner sits on is flipped to
		// measure from it.
		if( fracZ > fracX )
		{
			origin		= vertices[index + 1];
			neighbour1	= vertices[index];
			neighbour2	= vertices[index + 1 + vertsX];

			fracX		= 1 - fracX;
		}
		else
		{
			origin		= vertices[index + vertsX];
			neighbour1	= vertices[index + 1 + vertsX];
			neighbour2	= vertices[index];

			fracZ		= 1 - fracZ;
		}

		Vector3 offsetPosition = origin + fracX * ( neighbour1 - origin ) + fracZ * ( neighbour2 - origin );

		return offsetPosition;
	}

	/// <summary>
	/// Sorts startup triangles by the mean local z of their three vertices, using whatever ordering
	/// TriangleSortStruct defines for Array.Sort.
	/// </summary>
	void SortOriginalTriangleOrder()
	{
		TriangleSortStruct[] tris = new TriangleSortStruct[originalTriangles.Length / 3];
		int index	= 0;
		for( int i = 0; i < originalTriangles.Length; )
		{
			tris[index]					= new TriangleSortStruct();
			tris[index].index1			= originalTriangles[i];
			tris[index].index2			= originalTriangles[i + 1];
			tris[index].index3			= originalTriangles[i + 2];
			tris[index].zPos			= ( originalVertices[tris[index].index1].z + originalVertices[tris[index].index2].z + originalVertices[tris[index].index3].z ) / 3f;

			i							+= 3;
			index						+= 1;
		}

		Array.Sort( tris );

		index		= 0;
		for( int i = 0; i < originalTriangles.Length; )
		{
			originalTriangles[i]		= tris[index].index1;
			originalTriangles[i + 1]	= tris[index].index2;
			originalTriangles[i + 2]	= tris[index].index3;

			i							+= 3;
			index						+= 1;
		}
	}

	void SortTriangleOrder( Vector3[] vertices, int[] triangleIndices, Vector3 cameraPos )
	{
		// Editor path: sorts by squared distance from the camera to each triangle's centre and
		// writes the result back into triangleIndices in place.
		if( Mathfx.IsEditor )
		{
			TriangleSortStruct[] tris	= new TriangleSortStruct[triangleIndices.Length / 3];
			int index					= 0;
			for( int i = 0; i < triangleIndices.Length; )
			{
				tris[index]				= new TriangleSortStruct();
				tris[index].index1		= triangleIndices[i];
				tris[index].index2		= triangleIndices[i + 1];
				tris[index].index3		= triangleIndices[i + 2];
				Vector3 centre			= ( vertices[tris[index].index1] + vertices[tris[index].index2] + vertices[tris[index].index3] ) * 0.3333333f;
				tris[index].zPos		= (centre - cameraPos).sqrMagnitude;

				i						+= 3;
				index					+= 1;
			}

			Array.Sort( tris );

			index		= 0;
			for( int i = 0; i < triangleIndices.Length; )
			{
				triangleIndices[i]		= tris[index].index1;
				triangleIndices[i + 1]	= tris[index].index2;
				triangleIndices[i + 2]	= tris[index].index3;

				i						+= 3;
				index					+= 1;
			}
		}
		else
		{
			_SortTriangleOrder( vertices, triangleIndices, cameraPos );
		}
	}

	/// <summary>
	/// Swapping the second and third index of each triangle reverses its winding, so the faces show
	/// from the opposite side.
	/// </summary>
	int[] CreateInvertedTriangles( int[] indexArray )
	{
		int[] invertedIndices	= new int[indexArray.Length];

		for( int i = 0; i < indexArray.Length; i += 3 )
		{
			invertedIndices[i]	= indexArray[i];
			invertedIndices[i+1] = indexArray[i+2];
			invertedIndices[i+2] = indexArray[i+1];
		}

		return invertedIndices;
	}

	public void SetUnderwaterMesh( bool underwater )
	{
		// triangles becomes a reference to the chosen array, so later re-sorts in UpdateWaves
		// reorder originalTriangles or invertedTriangles themselves.
		if( underwater )
		{
			mesh.triangles		= invertedTriangles;
			triangles			= invertedTriangles;
		}
		else
		{
			mesh.triangles		= originalTriangles;
			triangles			= originalTriangles;
		}
	}
}
