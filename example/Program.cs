/*
 * Drives the loaded scene from text. Main reads the options, builds the scene with Escena.Carga
 * and passes each line of standard input to Comandos.Ejecuta. Ejecuta splits the line into words
 * and turns the first into an action on Input, Engine or a found object. It echoes the line and
 * prints any output or error, catching exceptions so one bad line does not stop the run. The
 * muestra command prints an object's transform and components, using reflection for the game's own
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: loads the scene (--web for the web build, --prefs FILE for PlayerPrefs) and runs the
/// commands read from standard input until its end or Application.Quit.
/// </summary>
public static class Programa {

	public static void Main(string[] args) {
		// With the invariant culture, numbers are parsed and printed with a point, whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// --prefs counts only when another argument follows it; as the last word it is ignored.
		int prefs = Array.IndexOf(args, "--prefs");
		if (prefs >= 0 && prefs + 1 < args.Length)
			PlayerPrefs.Path = args[prefs + 1];
		// --web anywhere in the arguments picks the web platform, otherwise Android.
		Escena.Carga(Array.IndexOf(args, "--web") >= 0);
		string linea;
		// The quit request is checked before each read, so once a command quits, the remaining
		// input is left unread.
		while (!Engine.QuitRequested && (linea = Console.ReadLine()) != null)
			Comandos.Ejecuta(linea);
	}
}

/// <summary>
/// One typed command: the host's part (frames, keys, mouse, messages) and a look at the objects.
/// </summary>
public static class Comandos {

	private static readonly CultureInfo ci = CultureInfo.InvariantCulture;

	// MÉTODOS PÚBLICOS

	public static void Ejecuta(string linea) {
		// Blank lines and lines starting with # are skipped without an echo.
		linea = linea.Trim();
		if (linea == "" || linea.StartsWith("#"))
			return;
		Console.WriteLine("> " + linea);
		try {
			List<string> p = Partes(linea);
			// resto is everything after the command word, so a name with spaces works unquoted for
			// click, encima, fuera and muestra; for "muestra Pantalla Final", resto is "Pantalla
			// Final".
			string resto = linea.Substring(p[0].Length).Trim();
			switch (p[0]) {
			case "espera":
				Engine.Run(Numero(p[1]));
				break;
			case "pulsa":
				// pulsa holds a key down until a later suelta.
				Input.SetKey(Tecla(p[1]), true);
				break;
			case "suelta":
				// "suelta toque" releases the touch that toca pressed; any other word names a key.
				if (p[1] == "toque")
					Input.SetMouseButton(0, false);
				else
					Input.SetKey(Tecla(p[1]), false);
				break;
			case "tecla":
				// tecla is a full press: down for one frame, then up for the next.
				KeyCode tecla = Tecla(p[1]);
				Input.SetKey(tecla, true);
				Engine.Frame();
				Input.SetKey(tecla, false);
				Engine.Frame();
				break;
			case "click":
				// Mouse messages go straight to the object; no ray is cast from the pointer.
				Objeto(resto).SendMessage("OnMouseDown");
				Objeto(resto).SendMessage("OnMouseUp");
				break;
			case "encima":
				Objeto(resto).SendMessage("OnMouseEnter");
				break;
			case "fuera":
				Objeto(resto).SendMessage("OnMouseExit");
				break;
			case "toca":
				// toca sets the pointer in pixels and keeps button 0 down until "suelta toque".
				Input.mousePosition = new Vector3(Numero(p[1]), Numero(p[2]), 0);
				Input.SetMouseButton(0, true);
				break;
			case "mensaje":
				// The target is a single word, so a name with spaces must be quoted; a fourth word
				// is passed as a string argument, otherwise null.
				Objeto(p[1]).SendMessage(p[2], p.Count > 3 ? p[3] : null);
				break;
			case "muestra":
				if (resto == "")
					MuestraGeneral();
				else
					Muestra(resto);
				break;
			default:
				throw new Exception("orden desconocida: " + p[0]);
			}
		} catch (Exception e) {
			// A missing word makes p[n] throw ArgumentOutOfRangeException, shown as "faltan
			// argumentos"; other errors, such as an unknown key, number or object, show their own
			// message.
			Console.WriteLine("error: " + (e is ArgumentOutOfRangeException ? "faltan argumentos" : e.Message));
		}
	}

	// MUESTRA

	private static void MuestraGeneral() {
		// GUI.Labels are printed one per line, each in double quotes.
		Console.WriteLine("  timeScale " + Time.timeScale.ToString(ci) + ", fullScreen " + Screen.fullScreen);
		foreach (string label in GUI.Labels)
			Console.WriteLine("  label \"" + label + "\"");
	}

	private static void Muestra(string ruta) {
		GameObject go = Objeto(ruta);
		// Position is given in world space; rotation and scale are local.
		Console.WriteLine("  activo " + go.activeSelf + ", posicion " + V(go.transform.position) + ", giro " + V(go.transform.localEulerAngles)
			+ ", escala " + V(go.transform.localScale));
		// Each component gets one line; an Animator lists its stored booleans as "name value", in
		// the dictionary's order.
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is Transform)
				continue;
			string estado = "";
			if (c is TextMesh)
				estado = "texto \"" + ((TextMesh) c).text + "\"";
			else if (c is SpriteRenderer) {
				SpriteRenderer s = (SpriteRenderer) c;
				// A renderer without a sprite shows "-".
				estado = "sprite " + (s.sprite == null ? "-" : s.sprite.name) + ", color " + C(s.color);
			}
			else if (c is AudioSource) {
				AudioSource a = (AudioSource) c;
				estado = "sonando " + a.isPlaying + ", volumen " + F(a.volume);
			}
			else if (c is Camera)
				estado = "fieldOfView " + F(((Camera) c).fieldOfView);
			else if (c is Animator)
				foreach (KeyValuePair<string, bool> b in ((Animator) c).booleanos)
					estado += (estado == "" ? "" : ", ") + b.Key + " " + b.Value;
			else if (c is ParticleSystem)
				estado = "emitiendo " + ((ParticleSystem) c).isPlaying;
			else if (c.GetType().Assembly == typeof(General).Assembly)
				estado = Propiedades(c);
			// Engine classes with no case above print only their type name, with the trailing
			// space trimmed; classes from General's assembly print their properties.
			Console.WriteLine(("  " + c.GetType().Name + ": " + estado).TrimEnd());
		}
	}

	/// <summary>
	/// The public readable properties the game's own class declares; one that throws shows its error.
	/// </summary>
	private static string Propiedades(Component c) {
		List<string> valores = new List<string>();
		// DeclaredOnly leaves out properties inherited from base classes.
		foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			// Write-only properties and indexers are skipped.
			if (p.GetGetMethod() == null || p.GetIndexParameters().Length > 0)
				continue;
			string valor;
			try {
				object v = p.GetValue(c);
				// Floats and vectors use the short formats below; anything else goes through
				// Convert.ToString, which gives an empty string for null.
				valor = v is float ? F((float) v) : v is Vector3 ? V((Vector3) v) : Convert.ToString(v, ci);
			} catch (Exception e) {
				// GetValue wraps a getter's exception in TargetInvocationException, so the inner
				// exception's type is shown, for example "(NullReferenceException)".
				valor = "(" + (e.InnerException ?? e).GetType().Name + ")";
			}
			valores.Add(p.Name + " " + valor);
		}
		return string.Join(", ", valores);
	}

	// AYUDANTES

	/// <summary>
	/// The words of a line; a double-quoted one may hold spaces.
	/// </summary>
	private static List<string> Partes(string linea) {
		List<string> partes = new List<string>();
		int i = 0;
		// Only spaces separate words: 'mensaje "Pantalla Salir" Muestra true' gives mensaje,
		// Pantalla Salir, Muestra and true.
		while (i < linea.Length) {
			if (linea[i] == ' ') {
				i++;
				continue;
			}
			bool comillas = linea[i] == '"';
			int inicio = comillas ? i + 1 : i;
			// A quote with no closing quote, or a last word, runs to the end of the line.
			int fin = linea.IndexOf(comillas ? '"' : ' ', inicio);
			if (fin < 0)
				fin = linea.Length;
			partes.Add(linea.Substring(inicio, fin - inicio));
			// Steps past the closing quote or the separating space.
			i = fin + 1;
		}
		return partes;
	}

	private static GameObject Objeto(string ruta) {
		// Outer quotes are stripped, so quoted and bare names both work.
		GameObject go = Engine.Find(ruta.Trim('"'));
		if (go == null)
			throw new Exception("no existe " + ruta);
		return go;
	}

	private static KeyCode Tecla(string nombre) {
		// Matching ignores case, so "escape" gives KeyCode.Escape.
		return (KeyCode) Enum.Parse(typeof(KeyCode), nombre, true);
	}

	private static float Numero(string texto) {
		return float.Parse(texto, ci);
	}

	private static string F(float f) {
		// Prints at most three decimals: 0.5 gives "0.5", 1 gives "1" and 2.34567 gives "2.346".
		return f.ToString("0.###", ci);
	}

	private static string V(Vector3 v) {
		return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
	}

	private static string C(Color c) {
		return "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
	}
}
