using UnityEngine;

/// <summary>
/// Cubic Bezier curve: the point at t in [0,1] and its first derivative.
/// </summary>
public static class Bezier {

	public static Vector3 Punto(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
		t = Mathf.Clamp01(t);
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}

	public static Vector3 Derivada(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
		t = Mathf.Clamp01(t);
		float u = 1f - t;
		return 3f * u * u * (p1 - p0) + 6f * u * t * (p2 - p1) + 3f * t * t * (p3 - p2);
	}
}
