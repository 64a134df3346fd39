using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class JuegoTests : Escenario {

	const string Comandos = Interfaz + "Pantalla Principal Comandos/";
	const string Ins = Comandos + "Instrucciones/";
	const string Barra = Interfaz + "Pantalla Principal Opciones/Barra/";
	const string Pausa = Interfaz + "Pantalla Pausa/";
	const string Moto = "General/Personaje/Moto";
	const string Morro = Moto + "/Moto/Morro";

	static string Pagina() { return Sprite(Ins + "Comandos Instrucciones"); }
	/// <summary>
	/// Mathf.DeltaAngle compares angles modulo 360, so an expected 270 matches a reading of -90.
	/// </summary>
	static void Angulo(float esperado, float margen = 1f) {
		Assert.Equal(0, Mathf.DeltaAngle(esperado, Objeto(Moto).transform.localEulerAngles.z), margen);
	}
	static int Eventos(string nombre) { return GA.Events.Count(e => e == nombre); }

	/// <summary>
	/// Presses at (x, 360), holds for the given number of frames at 60 fps, then releases and runs
	/// one more frame so the release is handled before the caller checks anything.
	/// </summary>
	static void Toca(float x, int fotogramas = 1) {
		Orden("toca " + x + " 360");
		Engine.Run(fotogramas / 60f);
		Orden("suelta toque");
		Engine.Frame();
	}

	void AbreComandos() {
		Orden("click " + Principal + "Principal Boton Comandos");
		Engine.Run(1);
	}

	void AbreOpciones() {
		Orden("click " + Principal + "Principal Boton Opciones");
		Engine.Run(1);
	}

	void JuegaInmune(bool web = false) {
		Carga(web);
		// The seed is set after Carga and before Juega, so the track built when play starts is the
		// same on every run.
		UnityEngine.Random.seed = 3;
		Juega();
		Componente<PersonajeFisicas>(Moto + "/Moto").inmune = true;
	}

	// 1. INSTRUCCIONES

	[Fact]
	public void InstruccionesPasanConPuntosFlechasYZonasYSeCierranConEscape() {
		Carga();
		AbreComandos();
		Assert.Equal("instrucciones1 mobile", Pagina());
		Orden("tecla RightArrow");
		Engine.Run(0.5f);
		Assert.Equal("instrucciones2", Pagina());
		// A tap on the left side (x 100) goes back a page, as the left arrow would.
		Toca(100);
		Engine.Run(0.5f);
		Assert.Equal("instrucciones1 mobile", Pagina());
		Orden("click " + Ins + "Punto 3");
		Engine.Run(0.5f);
		Assert.Equal("instrucciones3", Pagina());
		Assert.Equal("punto3", Sprite(Ins + "Puntos"));
		Orden("tecla Escape");
		Engine.Run(1);
		Assert.Equal(575, Y(Comandos + "Instrucciones"));
		Assert.False(Objeto(Comandos + "Fondo").activeSelf);
	}

	[Fact]
	public void InstruccionesDanLaVueltaEIgnoranLoPulsadoAntesDeMostrarseYDuranteElFundido() {
		Carga();
		Orden("click " + Principal + "Principal Boton Comandos");
		// The arrow is pressed in the same frame as the click, before the panel is shown, so page
		// 1 must remain.
		Orden("tecla RightArrow");
		Engine.Run(1);
		Assert.Equal("instrucciones1 mobile", Pagina());
		// Going back from page 1 wraps around to page 3, and forward from page 3 wraps to page 1.
		Toca(100);
		Engine.Run(0.5f);
		Assert.Equal("instrucciones3", Pagina());
		Orden("tecla RightArrow");
		Engine.Run(0.5f);
		Assert.Equal("instrucciones1 mobile", Pagina());
		Orden("tecla RightArrow");
		// The arrow moves to page 2 and starts a fade; the click on dot 3 during that fade is
		// ignored, so page 2 remains.
		Orden("click " + Ins + "Punto 3");
		Engine.Run(0.5f);
		Assert.Equal("instrucciones2", Pagina());
		// A key other than the arrows also closes the panel.
		Orden("tecla A");
		Engine.Run(1);
		Assert.Equal(575, Y(Comandos + "Instrucciones"));
	}

	[Fact]
	public void InstruccionesEnLaWebEmpiezanPorEscritorioYVuelvenConBotonAtras() {
		Carga(true);
		AbreComandos();
		Assert.Equal("instrucciones1 desktop", Pagina());
		Orden("click " + Ins + "Punto 2");
		Engine.Run(0.5f);
		Orden("click " + Ins + "Punto 1");
		Engine.Run(0.5f);
		Assert.Equal("instrucciones1 desktop", Pagina());
		Orden("click " + Comandos + "Boton Atras");
		Engine.Run(1);
		Assert.Equal(575, Y(Comandos + "Instrucciones"));
	}

	// 2. INTERRUPTORES

	[Fact]
	public void OpcionesCambianSonidoYMusicaYLosGuardan() {
		Carga();
		AbreOpciones();
		Orden("click " + Barra + "Boton Sonido");
		Assert.Equal("sonido off", Sprite(Barra + "Boton Sonido"));
		Assert.Equal(0, PlayerPrefs.GetInt("prefSonido"));
		// The click sound from the first toggle is stopped so that 577 can show the second click
		// plays none while sound is off.
		Pista("Click").Stop();
		Orden("click " + Barra + "Boton Musica");
		Assert.False(Pista("Click").isPlaying);
		Assert.Equal("musica off", Sprite(Barra + "Boton Musica"));
		Assert.Equal(0, PlayerPrefs.GetInt("prefMusica"));
		Assert.False(Pista("OffGame").isPlaying);
		Orden("click " + Barra + "Boton Musica");
		Assert.True(Pista("OffGame").isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("prefMusica"));
	}

	[Fact]
	public void InterruptoresMuestranElEstadoActualCadaVezQueSeAbre() {
		Carga();
		AbreOpciones();
		Orden("click " + Barra + "Boton Sonido");
		Orden("click " + Barra + "Boton Cerrar");
		Engine.Run(1);
		Juega();
		Orden("tecla Escape");
		Engine.Run(1);
		// The pause screen shows the sound state changed in the options, and the options bar later
		// shows the music state changed in pause.
		Assert.Equal("sonido off", Sprite(Pausa + "Boton Sonido"));
		Orden("click " + Pausa + "Boton Musica");
		Assert.False(Preferencias.musica);
		Orden("click " + Pausa + "Boton Menu");
		Engine.Run(1);
		AbreOpciones();
		Assert.Equal("musica off", Sprite(Barra + "Boton Musica"));
	}

	[Theory]
	[InlineData(false, -55, -50)]
	[InlineData(true, -110, -100)]
	public void PantallaCompletaSoloEnLaWeb(bool web, float xOpciones, float xPausa) {
		Carga(web);
		Assert.Equal(web, Objeto(Barra + "Boton Pantalla Completa").activeSelf);
		Assert.Equal(web, Objeto(Pausa + "Boton Pantalla Completa").activeSelf);
		// On the web both rows make room for the fullscreen button: the sound button moves from
		// -55 to -110 in the options and from -50 to -100 in pause.
		Assert.Equal(xOpciones, Objeto(Barra + "Boton Sonido").transform.localPosition.x);
		Assert.Equal(xPausa, Objeto(Pausa + "Boton Sonido").transform.localPosition.x);
		Orden("click " + Principal + "Principal Boton Opciones");
		Engine.Run(1);
		if (web)
			Orden("click " + Barra + "Boton Pantalla Completa");
		Assert.Equal(web, Screen.fullScreen);
	}

	// 3. PREFERENCIAS

	[Fact]
	public void PreferenciasSobrevivenAUnReinicio() {
		Carga();
		AbreOpciones();
		Orden("click " + Barra + "Boton Sonido");
		Orden("click " + Barra + "Boton Musica");
		Preferencias.record = 37;
		Orden("mensaje " + Morro + " OnBonus");
		// Setting the same file again before the second Carga stands for a restart that reads back
		// what was saved.
		PlayerPrefs.Path = prefs;
		Carga();
		Assert.True(Preferencias.logroTurbo);
		Orden("mensaje " + Morro + " OnBonus");
		Orden("mensaje " + Morro + " OnBonus");
		// Turbo was earned before the restart and is not sent again; the two new bonuses give only
		// Biturbo.
		Assert.Equal(0, Eventos("Logro:Turbo"));
		Assert.Equal(1, Eventos("Logro:Biturbo"));
		Assert.False(Preferencias.sonido);
		Assert.False(Preferencias.musica);
		Assert.Equal(37, Preferencias.record);
		Assert.False(Pista("OffGame").isPlaying);
		AbreOpciones();
		Assert.Equal("sonido off", Sprite(Barra + "Boton Sonido"));
		Assert.Equal("musica off", Sprite(Barra + "Boton Musica"));
	}

	// 4. DIRECCIÓN Y SALTO

	[Fact]
	public void FlechasGiranLaMotoYAlSoltarSeAsientaEnUnaCara() {
		JuegaInmune();
		Orden("pulsa LeftArrow");
		Engine.Run(0.4f);
		// Holding left for 0.4 s turns the bike to 252°; after release it settles at 270.
		Angulo(252);
		Orden("suelta LeftArrow");
		Engine.Run(0.5f);
		Angulo(270);
	}

	[Fact]
	public void ZonasTactilesGiranYAmbasSaltan() {
		JuegaInmune();
		// A two-frame tap on the left and a long tap in the middle leave the angle at 0; a
		// 24-frame tap on the right turns to about 108 and settles at 90.
		Toca(100, 2);
		Engine.Run(0.5f);
		Angulo(0);
		Toca(640, 24);
		Angulo(0);
		Toca(1180, 24);
		Angulo(108, 2f);
		Engine.Run(0.5f);
		Angulo(90);
		// Touching both sides together starts a jump without turning the bike.
		Input.SetTouches(new Vector2(100, 360), new Vector2(1180, 360));
		Engine.Run(0.5f);
		Assert.True(Componente<PersonajeControles>(Moto).saltando);
		Input.SetTouches();
		Engine.Frame();
		Angulo(90);
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 90)]
	public void SaltoGastaLaCargaYSoloEnLaWebDejaGirar(bool web, float angulo) {
		JuegaInmune(web);
		Orden("pulsa Space");
		Engine.Frame();
		Orden("pulsa LeftArrow");
		Engine.Run(1);
		Orden("suelta LeftArrow");
		Angulo(angulo);
		// After a second of jumping the charge bar scale is 80 * 0.0725 = 5.8.
		Assert.Equal(80 * 0.0725f, Objeto(Interfaz + "Marcador Salto/Barra").transform.localScale.x, 0.05f);
		Engine.Run(1.5f);
		// A tap on Space 2.5 s into the jump earns PilotoAltura. Holding Space for 3 s more then
		// ends with saltando false, since the charge is spent.
		Orden("tecla Space");
		Assert.Equal(1, Eventos("Logro:PilotoAltura"));
		Orden("pulsa Space");
		Engine.Run(3);
		Assert.False(Componente<PersonajeControles>(Moto).saltando);
	}

	[Fact]
	public void HyperloopTrasTresSegundosGirandoHaciaUnLado() {
		JuegaInmune();
		Orden("pulsa RightArrow");
		// Holding right for 2.9 s gives no Hyperloop; 0.3 s more, past three seconds, gives it.
		Engine.Run(2.9f);
		Assert.Equal(0, Eventos("Logro:Hyperloop"));
		Engine.Run(0.3f);
		Assert.Equal(1, Eventos("Logro:Hyperloop"));
	}

	// 5. BOTONES

	[Theory]
	[InlineData(false, "si normal", 750)]
	[InlineData(true, "si over", 755)]
	public void BotonResaltaSoloEnLaWebYElInterruptorSiempre(bool web, string sprite, float y) {
		const string Si = Interfaz + "Pantalla Salir/Boton Si";
		Carga(web);
		Orden("encima " + Si);
		Assert.Equal(sprite, Sprite(Si));
		// On the web the hover swaps the sprite, raises the button from 750 to 755 and plays the
		// Over sound; elsewhere nothing changes.
		Assert.Equal(y, Y(Si));
		Assert.Equal(web, Pista("Over").isPlaying);
		Orden("fuera " + Si);
		Assert.Equal("si normal", Sprite(Si));
		Assert.Equal(750, Y(Si));
		// A switch shows its over sprite on any platform. After a click while hovered, moving out
		// leaves the new off sprite.
		Orden("encima " + Barra + "Boton Sonido");
		Assert.Equal("sonido on over", Sprite(Barra + "Boton Sonido"));
		Orden("click " + Principal + "Principal Boton Opciones");
		Engine.Run(1);
		Orden("click " + Barra + "Boton Sonido");
		Orden("fuera " + Barra + "Boton Sonido");
		Assert.Equal("sonido off", Sprite(Barra + "Boton Sonido"));
	}

	[Fact]
	public void BotonAtrasResaltaDondeSeMuestra() {
		Carga(true);
		AbreComandos();
		Orden("encima " + Comandos + "Boton Atras");
		Assert.Equal("atras over", Sprite(Comandos + "Boton Atras"));
		Assert.Equal(-280, Y(Comandos + "Boton Atras"));
	}

	// 6. DEPURACIÓN

	[Fact]
	public void UnoOchoYNueveCambianLaDepuracionYCeroElModoDios() {
		Carga();
		// Holding 1 while tapping 9 and 0 does nothing; holding 8 and tapping 9 turns debug on and
		// shows "normal mode".
		Orden("pulsa Alpha1");
		Orden("tecla Alpha9");
		Orden("tecla Alpha0");
		Assert.False(General.DEBUG_MODE);
		Orden("pulsa Alpha8");
		Orden("tecla Alpha9");
		Assert.True(General.DEBUG_MODE);
		Assert.Contains("normal mode", GUI.Labels);
		// In debug, 0 switches to god mode. Leaving debug clears the labels but leaves the bike
		// immune.
		Orden("tecla Alpha0");
		Assert.Contains("GOD MODE", GUI.Labels);
		Orden("tecla Alpha9");
		Assert.False(General.DEBUG_MODE);
		Assert.Empty(GUI.Labels);
		Assert.True(Componente<PersonajeFisicas>(Moto + "/Moto").inmune);
	}

	// 7. LOGROS

	[Fact]
	public void LogrosSeAnotanUnaVezYDistanciaSiempre() {
		Carga(true);
		Orden("mensaje General Datos \"id|token\"");
		for (int i = 0; i < 3; i++)
			Orden("mensaje " + Morro + " OnBonus");
		// Distance is sent on every call, while Turbo and Biturbo are sent once each even after
		// three bonuses.
		Logros.Notifica(Logros.Logro.Distancia, 5);
		Logros.Notifica(Logros.Logro.Distancia, 5);
		Engine.Frame();
		Assert.Equal(1, Eventos("Logro:Turbo"));
		Assert.Equal(1, Eventos("Logro:Biturbo"));
		Assert.Equal(1, PlayerPrefs.GetInt("prefLogroTurbo"));
		Assert.True(Preferencias.logroBiturbo);
		// The first field of each request's p parameter gives the order: turboinmunidad, biturbo,
		// distancia, distancia.
		Assert.Equal(new[] { "turboinmunidad", "biturbo", "distancia", "distancia" },
			WWW.Urls.Select(u => u.Split("p=")[1].Split('|')[0]));
	}

	[Fact]
	public void SinBiturboSiElSegundoBonusLlegaPasadosDiezSegundos() {
		Carga();
		Orden("mensaje " + Morro + " OnBonus");
		// A second bonus 10.2 s after the first is too late for Biturbo.
		Engine.Run(10.2f);
		Orden("mensaje " + Morro + " OnBonus");
		Assert.Equal(1, Eventos("Logro:Turbo"));
		Assert.Equal(0, Eventos("Logro:Biturbo"));
	}

	// 8. PORTAL

	[Fact]
	public void PortalPideDatosYFirmaCadaLogroTrasRecibirlos() {
		Carga(true);
		Assert.NotNull(Componente<MiniJuegos>("General"));
		// The web build asks the page for the player data as soon as it loads.
		Assert.Contains("datos_get()", Application.ExternalCalls);
		Orden("mensaje " + Morro + " OnBonus");
		Engine.Frame();
		// No request is made before the id and token arrive.
		Assert.Empty(WWW.Urls);
		Orden("mensaje General Datos \"id|token\"");
		Orden("mensaje " + Morro + " OnBonus");
		Engine.Frame();
		// The h signature is the lowercase hex SHA-1 of the stat name, the salt, the value, the id
		// and the token, joined with nothing between them.
		string h = Convert.ToHexString(SHA1.HashData(Encoding.ASCII.GetBytes("biturboYOUR_API_SALT1idtoken"))).ToLowerInvariant();
		string url = "https://minijuegos.example/api/?g=YOUR_GAME_ID&a=stat&p=biturbo|1|id|token&h=" + h;
		Assert.Equal(new[] { url }, WWW.Urls);
		// The URL is also logged through the page console with the token replaced by ***.
		Assert.Equal("console.log(\"" + url.Replace("token", "***") + "\")", Application.ExternalCalls.Last());
	}
}
