/*
 * Plain data holder for terrain, tree and detail rendering values, plus a flag defaulting to
 * false.
 */
using UnityEngine;

public class SceneSettings {
	public bool sceneInitialized = false;

	public float detailObjectDistance;
	public float detailObjectDensity;
	public float treeDistance;
	public float nearTerrainPixelError;
	public float terrainTreesBillboardStart;
	public int maxMeshTrees;
	public int heightmapMaximumLOD;
}
