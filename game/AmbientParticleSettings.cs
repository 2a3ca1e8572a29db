/*
 * Plain data class holding minimum and maximum size and emission values.
 */
using UnityEngine;


class AmbientParticleSettings {
	public float minSize;
	public float maxSize;
	public float minEmission;
	public float maxEmission;
}
