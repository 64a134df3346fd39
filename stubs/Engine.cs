// Stand-in for the Unity engine (UnityEngine): the host side (scene load, the frame loop, lifecycle calls,
// coroutines, triggers) and the services the scripts call: Time, Input, PlayerPrefs (kept in a file), Screen,
// Debug, GUI.Label, Application (ExternalCall prints: the web page is not here) and WWW (prints and keeps the
// URL: the portal is not here; nothing goes on the network). Plain working code; not Unity's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The host's part: builds nothing itself; loads the scene made before Load and runs its frames.</summary>
	public static class Engine {
		internal static readonly List<GameObject> raices = new List<GameObject>();
		internal static readonly List<Collider> colisionadores = new List<Collider>();
		internal static readonly List<Coroutine> corrutinas = new List<Coroutine>();
		static HashSet<(Collider, Collider)> solapes = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();
		internal static bool cargado;
		static float acumuladoFijo;

		/// <summary>Exceptions thrown by the scripts' callbacks (printed; the frame goes on).</summary>
		public static int Exceptions;
		public static bool QuitRequested;

		/// <summary>A new empty world: the next objects made are the scene.</summary>
		public static void Reset() {
			foreach (GameObject g in raices.ToArray()) g.MarcaDestruido();
			raices.Clear(); colisionadores.Clear(); corrutinas.Clear(); solapes.Clear();
			cargado = false; acumuladoFijo = 0;
			Time.timeScale = 1; Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0; Time.frameCount = 0;
			Input.Reset(); GUI.Labels.Clear(); Exceptions = 0; QuitRequested = false; Screen.fullScreen = false;
			WWW.Urls.Clear(); Application.ExternalCalls.Clear(); GA.Events.Clear();
		}

		/// <summary>Loads the scene: Awake on each active object's components; Start comes before the first Update.</summary>
		public static void Load() {
			cargado = true;
			foreach (GameObject g in raices.ToArray()) Despierta(g);
		}

		public static GameObject Find(string ruta) {
			int barra = ruta.IndexOf('/');
			string raiz = barra < 0 ? ruta : ruta.Substring(0, barra);
			GameObject g = raices.FirstOrDefault(r => r.name == raiz);
			if (g == null || barra < 0) return g;
			Transform t = g.transform.Find(ruta.Substring(barra + 1));
			return t == null ? null : t.gameObject;
		}

		public static void Run(float segundos) {
			for (int i = 0; i < Mathf.RoundToInt(segundos * 60); i++) Frame();
		}

		/// <summary>One frame: input edges, Update, coroutines, FixedUpdate steps with trigger checks, OnGUI.</summary>
		public static void Frame(float segundosReales = 1f / 60f) {
			Input.NuevoFotograma();
			Time.frameCount++;
			Time.unscaledDeltaTime = segundosReales;
			Time.unscaledTime += segundosReales;
			Time.deltaTime = segundosReales * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> activos = Activos();
			foreach (MonoBehaviour b in activos)
				if (!b.iniciado && Activo(b)) { b.iniciado = true; Llama(b, "Start"); }
			foreach (MonoBehaviour b in activos) if (b.iniciado && Activo(b)) Llama(b, "Update");
			foreach (Coroutine c in corrutinas.ToArray()) {
				if (c.duena.destruido || !c.duena.gameObject.activeInHierarchy) { corrutinas.Remove(c); continue; }
				if (c.fotograma == Time.frameCount || Time.time < c.hasta) continue;
				Avanza(c);
				if (c.hecha) corrutinas.Remove(c);
			}
			float delta = Time.deltaTime;
			acumuladoFijo += delta;
			while (acumuladoFijo >= Time.fixedDeltaTime) {
				acumuladoFijo -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour b in activos) if (b.iniciado && Activo(b)) Llama(b, "FixedUpdate");
				Disparadores();
			}
			Time.deltaTime = delta;
			GUI.Labels.Clear();
			foreach (MonoBehaviour b in activos) if (b.iniciado && Activo(b)) Llama(b, "OnGUI");
		}

		static bool Activo(MonoBehaviour b) { return !b.destruido && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Activos() {
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject g in raices.ToArray()) Recoge(g, l);
			return l;
		}
		static void Recoge(GameObject g, List<MonoBehaviour> l) {
			if (!g.activeSelf) return;
			foreach (Component c in g.componentes) if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) l.Add((MonoBehaviour)c);
			foreach (Transform h in g.transform.hijos) Recoge(h.gameObject, l);
		}

		internal static void Despierta(GameObject g) {
			if (!cargado || !g.activeInHierarchy) return;
			foreach (Component c in g.componentes.ToArray()) Despierta(c);
			foreach (Transform h in g.transform) if (h.gameObject.activeSelf) Despierta(h.gameObject);
		}
		internal static void Despierta(Component c) {
			if (c.despierto || c.destruido || !(c is MonoBehaviour)) return;
			c.despierto = true;
			Llama(c, "Awake");
		}

		/// <summary>A trigger that starts to overlap another collider sends OnTriggerEnter to both objects.</summary>
		static void Disparadores() {
			HashSet<(Collider, Collider)> ahora = new HashSet<(Collider, Collider)>();
			Collider[] todos = colisionadores.Where(c => c.Vivo).ToArray();
			Vector3[] centros = todos.Select(c => c.Centro).ToArray();
			float[] radios = todos.Select(c => c.Radio).ToArray();
			for (int i = 0; i < todos.Length; i++) {
				Collider a = todos[i];
				if (!a.isTrigger) continue;
				for (int j = 0; j < todos.Length; j++) {
					Collider b = todos[j];
					if ((centros[i] - centros[j]).sqrMagnitude > (radios[i] + radios[j]) * (radios[i] + radios[j])) continue;
					if (b.gameObject == a.gameObject || !Physics.Solapan(a, b)) continue;
					ahora.Add((a, b));
					if (solapes.Contains((a, b))) continue;
					if (!a.destruido && !b.destruido) {
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
				}
			}
			solapes = ahora;
		}

		internal static void Avanza(Coroutine c) {
			c.fotograma = Time.frameCount;
			try {
				if (!c.rutina.MoveNext()) { c.hecha = true; return; }
			} catch (Exception e) {
				Falla(c.duena, "coroutine", e);
				c.hecha = true;
				return;
			}
			WaitForSeconds w = c.rutina.Current as WaitForSeconds;
			c.hasta = w == null ? 0 : Time.time + w.segundos;
		}

		/// <summary>Calls a script's method by name (any visibility, 0 or 1 parameter); exceptions are printed and counted.</summary>
		internal static object Llama(Component c, string nombre, object valor = null, bool conValor = false) {
			MethodInfo m;
			Type tipo = c.GetType();
			if (!metodos.TryGetValue((tipo, nombre), out m)) {
				for (Type t = tipo; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == nombre && x.GetParameters().Length <= 1);
				metodos[(tipo, nombre)] = m;
			}
			if (m == null) return null;
			object[] args = new object[0];
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) {
				Type p = ps[0].ParameterType;
				object v = valor;
				if (v == null) v = p.IsValueType ? Activator.CreateInstance(p) : null;
				else if (!p.IsInstanceOfType(v)) v = p.IsEnum ? Enum.ToObject(p, v) : Convert.ChangeType(v, p);
				args = new[] { v };
			}
			try {
				return m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Falla(c, nombre, e.InnerException);
				return null;
			}
		}

		static void Falla(Component c, string donde, Exception e) {
			Exceptions++;
			Console.WriteLine("Exception in " + c.GetType().Name + "." + donde + " (" + c.name + "): " + e);
		}
	}

	public static class Time {
		public static float deltaTime, unscaledDeltaTime, time, unscaledTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
	}

	/// <summary>Input as the host sets it; the Down and Up edges are taken at the start of each frame.</summary>
	public static class Input {
		static HashSet<KeyCode> pendientes = new HashSet<KeyCode>(), actuales = new HashSet<KeyCode>(), anteriores = new HashSet<KeyCode>();
		static bool[] botonesPendientes = new bool[3], botones = new bool[3];
		static Touch[] toques = new Touch[0];
		public static Vector3 mousePosition;

		public static void SetKey(KeyCode tecla, bool pulsada) { if (pulsada) pendientes.Add(tecla); else pendientes.Remove(tecla); }
		public static void SetMouseButton(int boton, bool pulsado) { botonesPendientes[boton] = pulsado; }
		public static void SetTouches(params Vector2[] posiciones) {
			toques = posiciones.Select((p, i) => new Touch { fingerId = i, position = p }).ToArray();
		}
		internal static void Reset() {
			pendientes.Clear(); actuales.Clear(); anteriores.Clear();
			botonesPendientes = new bool[3]; botones = new bool[3]; toques = new Touch[0]; mousePosition = Vector3.zero;
		}
		internal static void NuevoFotograma() {
			anteriores = actuales;
			actuales = new HashSet<KeyCode>(pendientes);
			botones = (bool[])botonesPendientes.Clone();
		}

		public static bool GetKey(KeyCode k) { return actuales.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return actuales.Contains(k) && !anteriores.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !actuales.Contains(k) && anteriores.Contains(k); }
		public static bool GetMouseButton(int boton) { return botones[boton]; }
		public static int touchCount { get { return toques.Length; } }
		public static Touch GetTouch(int i) { return toques[i]; }
	}

	/// <summary>Integer settings kept in a text file (key=value lines), so that they outlive a restart.</summary>
	public static class PlayerPrefs {
		static string _ruta = "PlayerPrefs.txt";
		static Dictionary<string, int> valores;
		public static string Path { get { return _ruta; } set { _ruta = value; valores = null; } }

		static Dictionary<string, int> Valores() {
			if (valores == null) {
				valores = new Dictionary<string, int>();
				if (File.Exists(_ruta))
					foreach (string linea in File.ReadAllLines(_ruta)) {
						int i = linea.LastIndexOf('=');
						if (i > 0) valores[linea.Substring(0, i)] = int.Parse(linea.Substring(i + 1));
					}
			}
			return valores;
		}
		public static bool HasKey(string clave) { return Valores().ContainsKey(clave); }
		public static int GetInt(string clave, int porDefecto = 0) { int v; return Valores().TryGetValue(clave, out v) ? v : porDefecto; }
		public static void SetInt(string clave, int valor) {
			Valores()[clave] = valor;
			File.WriteAllLines(_ruta, valores.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Screen {
		public static bool fullScreen;
	}

	public static class Debug {
		public static void Log(object mensaje) { Console.WriteLine(mensaje); }
	}

	public static class GUI {
		/// <summary>The labels drawn by the last frame's OnGUI.</summary>
		public static readonly List<string> Labels = new List<string>();
		public static void Label(Rect posicion, string texto) { Labels.Add(texto); }
	}

	public static class Application {
		public static readonly List<string> ExternalCalls = new List<string>();
		/// <summary>A call into the hosting web page, which is not here: printed and kept.</summary>
		public static void ExternalCall(string funcion, params object[] args) {
			string llamada = funcion + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")";
			ExternalCalls.Add(llamada);
			Console.WriteLine("ExternalCall: " + llamada);
		}
		public static void Quit() { Engine.QuitRequested = true; }
	}

	/// <summary>A web request to the portal, which is not here: the URL is printed and kept, nothing is sent.</summary>
	public class WWW : YieldInstruction {
		public static readonly List<string> Urls = new List<string>();
		public readonly string url;
		public bool isDone { get { return true; } }
		public WWW(string url) {
			this.url = url;
			Urls.Add(url);
			Console.WriteLine("WWW: " + url);
		}
	}
}
