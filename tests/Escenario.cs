using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh world with the scene that example/ builds, its own PlayerPrefs file and
/// the game's static state as at a program start; no script may throw.
/// </summary>
public abstract class Escenario : IDisposable {

	protected const string Interfaz = "General/Interfaz/";
	protected const string Principal = Interfaz + "Pantalla Principal/";
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected Escenario() {
		PlayerPrefs.Path = prefs;
	}

	protected void Carga(bool web = false) {
		General.DEBUG_MODE = false;
		MiniJuegos.user_id = MiniJuegos.user_token = string.Empty;
		Logros.tiempoTranscurrido = Logros.tiempoUltimoBote = Logros.tiempoSalto = Logros.tiempoGiro = 0;
		foreach (string zona in new[] { "_zonaDerecha", "_zonaIzquierda" })
			typeof(ControlesMoviles).GetField(zona, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Escena.Carga(web);
		Engine.Run(1);
	}

	public void Dispose() {
		File.Delete(prefs);
		Assert.Equal(0, Engine.Exceptions);
	}

	// AYUDANTES

	protected static GameObject Objeto(string ruta) {
		GameObject go = Engine.Find(ruta);
		Assert.True(go != null, "no existe " + ruta);
		return go;
	}

	protected static T Componente<T>(string ruta) where T : class {
		return Objeto(ruta).GetComponent<T>();
	}

	protected static void Orden(string linea) {
		Comandos.Ejecuta(linea);
	}

	protected static string Sprite(string ruta) {
		return Componente<SpriteRenderer>(ruta).sprite.name;
	}

	protected static AudioSource Pista(string nombre) {
		return Componente<AudioSource>(Interfaz + "Sonidos/" + nombre);
	}

	protected static float Y(string ruta) {
		return Objeto(ruta).transform.position.y;
	}

	protected static object Privado(object o, string campo) {
		return o.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	protected PersonajeGuiado Personaje { get { return Componente<PersonajeGuiado>("General/Personaje"); } }
	protected Recorrido Recorrido { get { return Componente<Recorrido>("General/Recorrido"); } }

	/// <summary>Jugar from the main menu, through the intro and the countdown, until the rider runs.</summary>
	protected void Juega() {
		Orden("click " + Principal + "Principal Boton Jugar");
		for (int i = 0; i < 20 * 60 && !Personaje.corriendo; i++)
			Engine.Frame();
		Assert.True(Personaje.corriendo);
	}
}
