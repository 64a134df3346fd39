// Stand-in for the Unity engine (UnityEngine): renderers, sprites, materials, text, animator, particles, sound,
// cameras, colliders and Physics.Raycast. Rendering, sound, animation and particles keep their state only (no
// device); cameras and colliders do their plain geometry. Written from the game's calls; not Unity's own.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Sprite : Object {
		/// <summary>
		/// Unity's Sprite has no public constructor and is made with Sprite.Create; in this stub a
		/// sprite is only a name.
		/// </summary>
		public Sprite(string nombre) { name = nombre; }
	}

	public class Material : Object {
		public readonly Dictionary<string, float> valores = new Dictionary<string, float>();
		public readonly Dictionary<string, Vector2> desplazamientos = new Dictionary<string, Vector2>();
		public Material(string nombre) { name = nombre; }
		public void SetFloat(string propiedad, float valor) { valores[propiedad] = valor; }
		public void SetTextureOffset(string propiedad, Vector2 valor) { desplazamientos[propiedad] = valor; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material[] _materiales = new Material[0];
		/// <summary>The first material; one is made when there is none.</summary>
		public Material material {
			// Unity hands the renderer its own copy of the shared material on first read; this
			// stub returns the stored material itself and creates "Default" when the array is
			// empty.
			get { if (_materiales.Length == 0) _materiales = new[] { new Material("Default") }; return _materiales[0]; }
			set { if (_materiales.Length == 0) _materiales = new Material[1]; _materiales[0] = value; }
		}
		/// <summary>A copy of the array; assign it back to change it.</summary>
		public Material[] materials {
			get { return (Material[])_materiales.Clone(); }
			set { _materiales = (Material[])value.Clone(); }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Animator : Behaviour {
		public float speed = 1;
		public string estado = "";
		public Dictionary<string, bool> booleanos = new Dictionary<string, bool>();
		internal override void AlCopiar() { booleanos = new Dictionary<string, bool>(booleanos); }
		public void SetBool(string nombre, bool valor) { booleanos[nombre] = valor; }
		public bool GetBool(string nombre) { bool v; return booleanos.TryGetValue(nombre, out v) && v; }
		/// <summary>
		/// Layer and time are ignored; only the state name is kept.
		/// </summary>
		public void Play(string nombre, int capa = -1, float tiempo = 0) { estado = nombre; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour {
		float _volumen = 1;
		public float volume { get { return _volumen; } set { _volumen = Mathf.Clamp01(value); } }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		/// <summary>
		/// The delay is ignored and the source counts as playing at once, whereas Unity starts it
		/// after espera seconds.
		/// </summary>
		public void PlayDelayed(float espera) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		/// <summary>
		/// These are settable here; in Unity they are read-only and follow the screen.
		/// </summary>
		public int pixelWidth = 1280, pixelHeight = 720;

		/// <summary>The ray through a screen point (pixels, origin bottom-left).</summary>
		public Ray ScreenPointToRay(Vector3 p) {
			Transform t = transform;
			float dx = p.x - pixelWidth / 2f, dy = p.y - pixelHeight / 2f;
			if (orthographic) {
				float unidad = 2 * orthographicSize / pixelHeight;
				return new Ray(t.position + t.right * (dx * unidad) + t.up * (dy * unidad), t.forward);
			}
			float escala = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * 2 / pixelHeight;
			return new Ray(t.position, t.forward + t.right * (dx * escala) + t.up * (dy * escala));
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		internal bool Vivo { get { return enabled && !destruido && gameObject.activeInHierarchy; } }
		internal virtual bool Corta(Ray rayo, out float distancia) { distancia = 0; return false; }
		internal virtual Vector3 Centro { get { return transform.position; } }
		internal virtual float Radio { get { return 0; } }
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 Centro { get { return transform.TransformPoint(center); } }
		internal override float Radio {
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
		internal override bool Corta(Ray rayo, out float distancia) {
			Vector3 m = rayo.origin - Centro;
			float b = Vector3.Dot(m, rayo.direction), c = m.sqrMagnitude - Radio * Radio;
			float disc = b * b - c;
			distancia = -b - Mathf.Sqrt(Mathf.Max(disc, 0));
			return c > 0 && disc >= 0 && distancia >= 0;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Centro { get { return transform.TransformPoint(center); } }
		internal override float Radio { get { return Vector3.Scale(size, transform.lossyScale).magnitude / 2; } }
		/// <summary>Slab test in the box's own space; the ray's parameter stays the world distance.</summary>
		internal override bool Corta(Ray rayo, out float distancia) {
			Vector3 o = transform.InverseTransformPoint(rayo.origin) - center;
			Vector3 d = transform.InverseTransformPoint(rayo.origin + rayo.direction) - center - o;
			float entrada = float.NegativeInfinity, salida = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float mi = (i == 0 ? size.x : i == 1 ? size.y : size.z) / 2;
				if (Math.Abs(di) < 1e-9) {
					if (Math.Abs(oi) > mi) { distancia = 0; return false; }
					continue;
				}
				float t1 = (-mi - oi) / di, t2 = (mi - oi) / di;
				entrada = Math.Max(entrada, Math.Min(t1, t2));
				salida = Math.Min(salida, Math.Max(t1, t2));
			}
			distancia = entrada;
			return entrada <= salida && entrada >= 0;
		}
		/// <summary>The point of the box nearest to p, in world space.</summary>
		internal Vector3 PuntoCercano(Vector3 p) {
			Vector3 l = transform.InverseTransformPoint(p) - center;
			l = new Vector3(Mathf.Clamp(l.x, -size.x / 2, size.x / 2), Mathf.Clamp(l.y, -size.y / 2, size.y / 2), Mathf.Clamp(l.z, -size.z / 2, size.z / 2));
			return transform.TransformPoint(l + center);
		}
	}

	public static class Physics {
		public static bool Raycast(Ray rayo, out RaycastHit golpe, float distanciaMaxima = Mathf.Infinity) {
			golpe = new RaycastHit();
			float mejor = distanciaMaxima;
			foreach (Collider c in Engine.colisionadores) {
				float d;
				Vector3 m = c.Centro - rayo.origin;
				float r = c.Radio, a = Vector3.Dot(m, rayo.direction);
				// Bounding sphere first: behind the ray, too far along it or off its line.
				if (a + r < 0 || a - r > mejor || m.sqrMagnitude - a * a > r * r) continue;
				if (c.Vivo && c.Corta(rayo, out d) && d <= mejor) {
					mejor = d;
					golpe = new RaycastHit { collider = c, distance = d, point = rayo.GetPoint(d) };
				}
			}
			return golpe.collider != null;
		}

		/// <summary>Whether two colliders whose bounding spheres meet overlap; at least one must be a sphere (boxes
		/// against boxes are not needed).</summary>
		internal static bool Solapan(Collider a, Collider b) {
			SphereCollider esfera = a as SphereCollider ?? b as SphereCollider;
			Collider otro = esfera == a ? b : a;
			if (esfera == null) return false;
			if (otro is SphereCollider) return true;
			return (((BoxCollider)otro).PuntoCercano(esfera.Centro) - esfera.Centro).magnitude <= esfera.Radio;
		}
	}
}
