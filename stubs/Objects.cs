// Stand-in for the Unity engine (UnityEngine): the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), Instantiate/Destroy, SendMessage and coroutines. Plain working code written from
// the game's calls, so that its scripts run headless on .NET; not Unity's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Object lifetime and the scene tree for the scripts: destroyed objects compare equal to null,
	/// and Instantiate deep-copies a GameObject tree, repointing references into the copy.
	/// </summary>
	public class Object {
		string _name;
		internal bool destruido;
		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>
		/// This acts at once and sends no OnDestroy, whereas Unity destroys at the end of the frame
		/// and calls OnDestroy; Unity also logs an error for a Transform, which this skips
		/// silently.
		/// </summary>
		public static void Destroy(Object o) {
			if (o == null) return;
			GameObject go = o as GameObject;
			if (go != null) { go.transform.DesligaPadre(); Engine.raices.Remove(go); go.MarcaDestruido(); return; }
			Component c = o as Component;
			if (c != null && !(c is Transform)) { c.gameObject.componentes.Remove(c); c.Destruye(); }
		}

		public static T Instantiate<T>(T original) where T : Object {
			GameObject go = original as GameObject;
			// Unity also clones components and returns the copy's matching component; this stub
			// throws for anything but a GameObject.
			if (go == null) throw new NotSupportedException("Instantiate: only GameObjects");
			return (T)(Object)go.Clona();
		}

		public static bool operator ==(Object a, Object b) {
			bool an = ReferenceEquals(a, null) || a.destruido, bn = ReferenceEquals(b, null) || b.destruido;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public class GameObject : Object {
		internal readonly List<Component> componentes = new List<Component>();
		bool _activo = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string nombre = "New Game Object") {
			name = nombre;
			transform = new Transform();
			transform.Enlaza(this);
			Engine.raices.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activo; } }
		public bool activeInHierarchy { get { return _activo && !destruido && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity.
		/// </summary>
		public void SetActive(bool activo) {
			_activo = activo;
			if (activo) Engine.Despierta(this);
		}
		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component, new() { return (T)Anade(new T()); }
		public Component AddComponent(string tipo) {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(tipo);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return Anade((Component)Activator.CreateInstance(t));
			}
			throw new ArgumentException("AddComponent: no type " + tipo);
		}
		internal Component Anade(Component c) {
			c.Enlaza(this);
			if (c is Collider) Engine.colisionadores.Add((Collider)c);
			if (Engine.cargado && activeInHierarchy) Engine.Despierta(c);
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in componentes) if (c is T) return c as T;
			return null;
		}
		public T[] GetComponents<T>() where T : class {
			List<T> l = new List<T>();
			foreach (Component c in componentes) if (c is T) l.Add(c as T);
			return l.ToArray();
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>Calls the named method (any visibility, 0 or 1 parameter) on every behaviour of this object.</summary>
		public void SendMessage(string metodo, object valor = null) {
			// A message nobody handles is dropped silently; Unity's default SendMessage logs an
			// error for it.
			foreach (Component c in componentes.ToArray())
				if (c is MonoBehaviour && !c.destruido) Engine.Llama(c, metodo, valor, true);
		}

		internal void MarcaDestruido() {
			destruido = true;
			foreach (Component c in componentes) c.Destruye();
			foreach (Transform h in transform) h.gameObject.MarcaDestruido();
		}

		// Deep copy with its components and children; references inside the copied tree point to the copies.
		internal GameObject Clona() {
			Dictionary<object, object> mapa = new Dictionary<object, object>();
			GameObject clon = CopiaArbol(mapa, null);
			clon.name = name + "(Clone)";
			clon.transform.position = transform.position;
			clon.transform.rotation = transform.rotation;
			clon.transform.localScale = transform.localScale;
			foreach (object o in mapa.Values) {
				Component c = o as Component;
				if (c == null || c is Transform) continue;
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v != null && mapa.ContainsKey(v)) f.SetValue(c, mapa[v]);
					}
			}
			foreach (object o in mapa.Values) {
				Component c = o as Component;
				if (c != null && !(c is Transform) && Engine.cargado && c.gameObject.activeInHierarchy) Engine.Despierta(c);
			}
			return clon;
		}
		GameObject CopiaArbol(Dictionary<object, object> mapa, Transform padre) {
			GameObject clon = new GameObject(name);
			Engine.raices.Remove(clon);
			mapa[this] = clon; mapa[transform] = clon.transform;
			clon.tag = tag; clon._activo = _activo;
			clon.transform.localPosition = transform.localPosition;
			clon.transform.localRotation = transform.localRotation;
			clon.transform.localScale = transform.localScale;
			if (padre != null) clon.transform.AnadeA(padre); else Engine.raices.Add(clon);
			foreach (Component c in componentes) {
				if (c is Transform) continue;
				Component copia = c.Copia();
				mapa[c] = copia;
				copia.Enlaza(clon);
				if (copia is Collider) Engine.colisionadores.Add((Collider)copia);
			}
			foreach (Transform h in transform) h.gameObject.CopiaArbol(mapa, clon.transform);
			return clon;
		}
	}

	public class Component : Object {
		internal bool despierto, iniciado;
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public Collider collider { get { return gameObject.collider; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
		public void SendMessage(string metodo, object valor = null) { gameObject.SendMessage(metodo, valor); }

		internal void Enlaza(GameObject go) {
			gameObject = go;
			if (!(this is Transform)) go.componentes.Add(this);
			else go.componentes.Insert(0, this);
		}
		internal Component Copia() {
			// MemberwiseClone copies every field, private ones too, and leaves list or array
			// fields shared with the original; Unity's Instantiate copies only serialized fields
			// and gives the clone its own lists.
			Component c = (Component)MemberwiseClone();
			c.despierto = false; c.iniciado = false; c.destruido = false;
			c.AlCopiar();
			return c;
		}
		internal virtual void AlCopiar() { }
		internal void Destruye() {
			destruido = true;
			if (this is Collider) Engine.colisionadores.Remove((Collider)this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator rutina) {
			Coroutine c = new Coroutine { rutina = rutina, duena = this };
			// This runs even on an inactive object; Unity logs an error and starts no coroutine
			// there.
			Engine.Avanza(c);
			if (!c.hecha) Engine.corrutinas.Add(c);
			return c;
		}
		public Coroutine StartCoroutine(string metodo, object valor = null) {
			return StartCoroutine((IEnumerator)Engine.Llama(this, metodo, valor, valor != null));
		}
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction {
		internal IEnumerator rutina;
		internal MonoBehaviour duena;
		internal bool hecha;
		internal float hasta;
		internal int fotograma;
	}
	public class WaitForSeconds : YieldInstruction {
		internal float segundos;
		public WaitForSeconds(float segundos) { this.segundos = segundos; }
	}

	public class Transform : Component, IEnumerable {
		Transform _padre;
		internal readonly List<Transform> hijos = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _padre; }
			set {
				Vector3 p = position; Quaternion r = rotation;
				if (_padre == null) Engine.raices.Remove(gameObject);
				DesligaPadre();
				if (value != null) AnadeA(value); else Engine.raices.Add(gameObject);
				position = p; rotation = r;
				if (gameObject.activeInHierarchy) Engine.Despierta(gameObject);
			}
		}
		internal void AnadeA(Transform p) { _padre = p; p.hijos.Add(this); }
		internal void DesligaPadre() { if (_padre != null) _padre.hijos.Remove(this); _padre = null; }

		public int childCount { get { return hijos.Count; } }
		public IEnumerator GetEnumerator() { return hijos.ToArray().GetEnumerator(); }
		/// <summary>A direct child by name, or a path "a/b" of children.</summary>
		public Transform Find(string ruta) {
			Transform t = this;
			foreach (string nombre in ruta.Split('/')) {
				Transform siguiente = null;
				foreach (Transform h in t.hijos) if (h.name == nombre) { siguiente = h; break; }
				if (siguiente == null) return null;
				t = siguiente;
			}
			return t;
		}

		public Vector3 position {
			get { return _padre == null ? localPosition : _padre.TransformPoint(localPosition); }
			set { localPosition = _padre == null ? value : _padre.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return _padre == null ? localRotation : _padre.rotation * localRotation; }
			set { localRotation = _padre == null ? value : Quaternion.Inverse(_padre.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _padre == null ? localScale : Vector3.Scale(_padre.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _padre == null ? local : _padre.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 local = (_padre == null ? p : _padre.InverseTransformPoint(p)) - localPosition;
			local = Quaternion.Inverse(localRotation) * local;
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}
		public void LookAt(Vector3 objetivo) {
			Vector3 d = objetivo - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}
}
