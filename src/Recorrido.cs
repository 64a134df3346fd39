/*
 * Builds a track from a chain of cubic Bézier segments that share end points. It answers position
 * and direction queries for a single 0-to-1 parameter across the whole chain. Its 16 control
 * points give five segments. NuevaCurva drops the first segment, appends a random one and asks
 * Paredes for new walls. Reset destroys child objects and rebuilds the starting points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Recorrido : MonoBehaviour
{
	private const float distanciaEntrePuntos = 100f;
	private Vector3[] puntosControl;
	private ModoPuntoControl[] modosPuntosControl;
	private Paredes paredes;
	
	#region Propiedades
	public int puntos
	{
		get { return puntosControl.Length; }
	}
	public int curvas
	{
		// With 16 points, (16 - 1) / 3 = 5, because neighbouring segments share one point.
		get { return (puntos - 1) / 3; }
	}
	#endregion

	#region Inicializa

	private void Awake()
	{
		// Needs a Paredes component on the same object.
		paredes = GetComponent<Paredes>();
		InicializaParedes();
	}

	public void Reset()
	{
		IList<GameObject> transforms = new List<GameObject>();
		foreach(Transform t in transform)
		{
			transforms.Add(t.gameObject);
		}
		foreach(GameObject go in transforms)
		{
			Destroy(go);
		}

		InicializaParedes();
		paredes.Reset();
	}

	public void Inicia()
	{
		paredes.Inicia();
	}

	private void InicializaParedes()
	{
		puntosControl = new Vector3[16];

		Vector3 nuevoPunto = new Vector3(0, 0, 0);

		puntosControl[0] = nuevoPunto;
		nuevoPunto.x += distanciaEntrePuntos;

		puntosControl[1] = nuevoPunto;

		// x is 100, and y and z each lie in -50 to 50. After normalising, each 100-unit step heads
		// mostly along x with a random tilt.
		Vector3 vectorDirector = new Vector3(distanciaEntrePuntos, 50f - (Random.value * distanciaEntrePuntos * 1f), 50f - (Random.value * distanciaEntrePuntos * 1f));
		nuevoPunto.x += vectorDirector.normalized.x * distanciaEntrePuntos;
		nuevoPunto.y += vectorDirector.normalized.y * distanciaEntrePuntos;
		nuevoPunto.z += vectorDirector.normalized.z * distanciaEntrePuntos;

		puntosControl[2] = nuevoPunto;
		nuevoPunto.x += distanciaEntrePuntos;

		puntosControl[3] = nuevoPunto;

		// The points on either side of each joint lie 100 along x from it, which keeps the joint's
		// tangents in line. The loop fills indices 4 to 15 in steps of three.
		for (int i = 4; i < puntos; i += 3)
		{
			nuevoPunto = puntosControl[i - 1];
			nuevoPunto.x += distanciaEntrePuntos;
			puntosControl[i] = nuevoPunto;

			vectorDirector = new Vector3(distanciaEntrePuntos, 50f - (Random.value * distanciaEntrePuntos * 1f), 50f - (Random.value * distanciaEntrePuntos * 1f));
			nuevoPunto.x += vectorDirector.normalized.x * distanciaEntrePuntos;
			nuevoPunto.y += vectorDirector.normalized.y * distanciaEntrePuntos;
			nuevoPunto.z += vectorDirector.normalized.z * distanciaEntrePuntos;
			puntosControl[i + 1] = nuevoPunto;

			nuevoPunto.x += distanciaEntrePuntos;
			puntosControl[i + 2] = nuevoPunto;
		}

		// One mode per segment end: 5 + 1 = 6 entries.
		modosPuntosControl = new ModoPuntoControl[(puntos - 1) / 3 + 1];
		for (int i = 0; i < modosPuntosControl.Length; i++)
		{
			modosPuntosControl[i] = ModoPuntoControl.Alineado;
		}
	}
	#endregion

	#region Métodos Curva

	public Vector3 Punto(float t)
	{
		int i;
		if (t >= 1f)
		{
			t = 1f;
			i = puntosControl.Length - 4;
		}
		else
		{
			// For t 0.5: 0.5 × 5 = 2.5, so segment 2 at local 0.5, using points 6 to 9. For t of 1
			// or more, the earlier branch takes the end of the last segment (points 12 to 15),
			// where this index math would pass the array.
			t = Mathf.Clamp01(t) * curvas;
			i = (int)t;
			t -= i;
			i *= 3;
		}
		return transform.TransformPoint(Bezier.Punto(puntosControl[i], puntosControl[i + 1], puntosControl[i + 2], puntosControl[i + 3], t));
	}

	public Vector3 Direccion(float t)
	{
		return Velocidad(t).normalized;
	}

	public Vector3 Velocidad(float t)
	{
		int i;
		if (t >= 1f)
		{
			t = 1f;
			i = puntosControl.Length - 4;
		}
		else
		{
			t = Mathf.Clamp01(t) * curvas;
			i = (int)t;
			t -= i;
			i *= 3;
		}
		// Subtracting transform.position removes translation, leaving the derivative rotated and
		// scaled into world space.
		return transform.TransformPoint(Bezier.Derivada(puntosControl[i], puntosControl[i + 1], puntosControl[i + 2], puntosControl[i + 3], t)) - transform.position;
	}

	#endregion

	#region Métodos curvas cíclicas

	public void NuevaCurva()
	{
		// Mueve los puntos una curva hacia delante.
		for (int i = 0; i < puntos; i++)
		{
			// Ascending order matters: each slot at i + 3 is read before it is overwritten.
			if (i + 3 < puntos)
			{
				puntosControl[i] = puntosControl[i + 3];
			}
		}

		// Una vez movidos los puntos elimina los ya recorridos y añade 3 nuevos.
		Vector3 newPoint = puntosControl[puntosControl.Length - 4];
		newPoint.x += distanciaEntrePuntos;
		puntosControl[puntosControl.Length - 3] = newPoint;

		Vector3 vectorDirector = new Vector3(distanciaEntrePuntos, 50f - (Random.value * distanciaEntrePuntos * 1f), 50f - (Random.value * distanciaEntrePuntos * 1f));
		newPoint.x += vectorDirector.normalized.x * distanciaEntrePuntos;
		newPoint.y += vectorDirector.normalized.y * distanciaEntrePuntos;
		newPoint.z += vectorDirector.normalized.z * distanciaEntrePuntos;
		puntosControl[puntosControl.Length - 2] = newPoint;

		newPoint.x += distanciaEntrePuntos;
		puntosControl[puntosControl.Length - 1] = newPoint;

		// Crea las paredes nuevas a la vez que se han movido los puntos de control.
		paredes.NuevasParedes();
	}

	#endregion
}	
