using System;
using UnityEngine;
using Xunit;

// The engine is static, one world per process: tests run one at a time, each from a fresh world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of every test: a fresh world, and the host's small helpers for building a scene.</summary>
public abstract class World
{
	protected World() { Engine.Reset(); }

	protected static GameObject Make(string name, Vector3 position = default(Vector3), Transform parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.position = position;
		return go;
	}

	protected static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
}
