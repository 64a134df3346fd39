/*
 * Drives the game through menu clicks, key presses and simulated time, and checks screen
 * positions, music volumes, time scale, the score and the record saved at death. Each test calls
 * Carga first, and most then call Juega, so play starts from the loaded main menu. Screen
 * positions are read as world Y values and compared to one decimal. Muere is the shared way to end
 * a run: it fixes the score, triggers the death and waits past the one-second delay before the
 * final screen.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class InterfazTests : Escenario {

	const string Jugar = Principal + "Principal Boton Jugar";
	const string Instrucciones = Interfaz + "Pantalla Principal Comandos/Instrucciones";
	const string Barra = Interfaz + "Pantalla Principal Opciones/Barra";
	const string Salir = Interfaz + "Pantalla Salir";
	const string Pausa = Interfaz + "Pantalla Pausa";
	const string Final = Interfaz + "Pantalla Final";

	PersonajeFisicas Fisicas { get { return Componente<PersonajeFisicas>("General/Personaje/Moto/Moto"); } }

	/// <summary>
	/// Runs 1.1 s after onMuere, just past the delay that AlMorirSeParaElMarcador... pins between
	/// 0.9 and 1.1 s, so the final screen is already active when this returns.
	/// </summary>
	void Muere(float voxels) {
		Marcador.voxels = voxels;
		Fisicas.onMuere();
		Engine.Run(1.1f);
	}

	[Fact]
	public void AlEmpezarEntraElMenuConSuMusica() {
		Carga();
		// -272 is the resting height of the Jugar button with the menu shown; 298 expects -422
		// once play has hidden the menu.
		Assert.Equal(-272, Y(Jugar), 1);
		Assert.Equal(0, Y(Principal + "Logo Motor Speed"), 1);
		Assert.True(Pista("OffGame").isPlaying);
		Assert.Equal(1, Pista("OffGame").volume, 2);
		Assert.False(Pista("InGame").isPlaying);
	}

	[Fact]
	public void ComandosYOpcionesSeAbrenSeCierranYTapanElMenu() {
		Carga();
		Orden("click " + Principal + "Principal Boton Comandos");
		Engine.Run(1);
		Assert.Equal(0, Y(Instrucciones), 1);
		// A click on Jugar while the instructions cover the menu must not start a run; Escape then
		// closes only the instructions, which go back up to 575.
		Orden("click " + Jugar);
		Orden("tecla Escape");
		Engine.Run(1);
		Assert.Equal(575, Y(Instrucciones), 1);
		Orden("click " + Principal + "Principal Boton Opciones");
		Engine.Run(1);
		Assert.Equal(0, Y(Barra), 1);
		Orden("click " + Jugar);
		Orden("tecla Escape");
		Engine.Run(1);
		// With the options bar open, Escape neither closes the bar nor opens the quit screen,
		// which stays at 800; only the bar's close button sends it to -500.
		Assert.Equal(0, Y(Barra), 1);
		Assert.Equal(800, Y(Salir), 1);
		Assert.Equal(-272, Y(Jugar), 1);
		Orden("click " + Barra + "/Boton Cerrar");
		Engine.Run(1);
		Assert.Equal(-500, Y(Barra), 1);
	}

	[Fact]
	public void EscapeEnElMenuPideSalirNoLaOcultaYSiCierraElJuego() {
		Carga();
		Orden("tecla Escape");
		Engine.Run(1);
		Assert.Equal(0, Y(Salir), 1);
		Orden("click " + Jugar);
		// Clicking Jugar under the quit screen is swallowed too, and No hides the screen without
		// requesting a quit.
		Orden("click " + Salir + "/Boton No");
		Engine.Run(1);
		Assert.Equal(800, Y(Salir), 1);
		Assert.Equal(-272, Y(Jugar), 1);
		Assert.False(Engine.QuitRequested);
		Orden("tecla Escape");
		Engine.Run(1);
		Orden("click " + Salir + "/Boton Si");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void JugarOcultaElMenuYLaCuentaEmpiezaAlAcabarLaIntro() {
		Carga();
		float t = Time.unscaledTime;
		Juega();
		// Jugar takes 9.3 to 9.8 unscaled seconds, covering the intro and the countdown, until the
		// rider runs; a retry with R takes one second less (see 421).
		Assert.InRange(Time.unscaledTime - t, 9.3f, 9.8f);
		Assert.Equal(-422, Y(Jugar), 1);
		Assert.True(Recorrido.transform.childCount > 0);
		Assert.Equal("circuloGo", Sprite(Interfaz + "Contador/Circulo Centro"));
		Assert.Equal(1, Componente<Animator>("General/Personaje/Moto/Moto/Moto").speed);
		Engine.Run(1);
		Assert.True(Componente<Animator>("General/Personaje/Moto/Moto/Moto").GetBool("Arrancado"));
		Assert.Equal(-600, Y(Interfaz + "Contador"), 1);
		Assert.Equal(1, Pista("InGame").volume, 2);
		Assert.Equal(0, Pista("OffGame").volume, 2);
	}

	[Fact]
	public void ElMarcadorSumaDiezVoxelsPorSegundoYMasTrasAcelerar() {
		Carga();
		Juega();
		float v = Marcador.voxels;
		Engine.Run(1);
		// The base rate is 10 voxels per second; after four onVelocidad calls one second adds
		// 140/12 ≈ 11.67.
		Assert.Equal(v + 10, Marcador.voxels, 1);
		for (int i = 0; i < 4; i++)
			Fisicas.onVelocidad();
		v = Marcador.voxels;
		Engine.Run(1);
		Assert.Equal(v + 140f / 12, Marcador.voxels, 1);
	}

	[Fact]
	public void UnaPlacaTimeRalentizaTresSegundosRealesConZoomYVolumenBajo() {
		Carga();
		Juega();
		Camera camara = Componente<Camera>("General/Personaje/Moto/Camara 3D");
		Fisicas.onTime();
		// At 2.5 s the slow motion is still on at half speed. By 3.1 s it is off, so it lasts
		// three seconds measured in the unscaled time that Engine.Run advances.
		Engine.Run(2.5f);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(0.3f, Pista("InGame").volume, 2);
		Assert.True(Pista("SlowMotion").isPlaying);
		Assert.Equal(50, camara.fieldOfView, 1);
		Engine.Run(0.6f);
		Assert.Equal(1, Time.timeScale);
		Engine.Run(1);
		Assert.Equal(1, Pista("InGame").volume, 2);
		Assert.False(Pista("SlowMotion").isPlaying);
		Assert.Equal(90, camara.fieldOfView, 1);
	}

	[Fact]
	public void EscapePausaYLaPausaContinuaMuestraComandosYVuelveAlMenu() {
		Carga();
		Juega();
		SpriteRenderer fondo = Componente<SpriteRenderer>(Interfaz + "Pantalla Principal Comandos/Fondo");
		Orden("tecla Escape");
		Engine.Run(0.6f);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, Y(Pausa), 1);
		Orden("click " + Pausa + "/Boton Comandos");
		Engine.Run(1);
		Assert.Equal(0, Y(Instrucciones), 1);
		Assert.Equal(0.5f, fondo.color.a, 2);
		Orden("click " + Interfaz + "Pantalla Principal Comandos/Boton Atras");
		float alfa = 0;
		// The back button starts a fade, and this loop keeps the highest alpha seen over 45
		// frames. The fade must never push the pause background above the 0.5 it had, and it must
		// run with timeScale at 0.
		for (int i = 0; i < 45; i++) {
			Engine.Frame();
			alfa = Mathf.Max(alfa, fondo.color.a);
		}
		Assert.Equal(0.5f, alfa, 2);
		Assert.Equal(575, Y(Instrucciones), 1);
		Assert.Equal(0, Y(Pausa), 1);
		Assert.Equal(0, Time.timeScale);
		Orden("click " + Pausa + "/Boton Continuar");
		// Continuar restores the speed at once. When a slow motion was running (374), it restores
		// 0.5 rather than 1.
		Assert.Equal(1, Time.timeScale);
		Engine.Run(0.6f);
		Assert.Equal(-800, Y(Pausa), 1);

		Fisicas.onTime();
		Orden("tecla Escape");
		Engine.Run(0.6f);
		Orden("click " + Pausa + "/Boton Continuar");
		Assert.Equal(0.5f, Time.timeScale);
		Engine.Run(0.6f);
		Orden("tecla Escape");
		Engine.Run(0.6f);
		// Going to the menu from pause cancels slow motion and the run at once and resets the time
		// scale to 1.
		Orden("click " + Pausa + "/Boton Menu");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Pista("SlowMotion").isPlaying);
		Assert.False(Personaje.corriendo);
		Engine.Run(1);
		Assert.Equal(-800, Y(Pausa), 1);
		Assert.Equal(-272, Y(Jugar), 1);
		Assert.Equal(1, Pista("OffGame").volume, 2);
	}

	[Fact]
	public void AlMorirSeParaElMarcadorYUnSegundoDespuesSaleLaPantallaFinal() {
		Carga();
		Juega();
		Fisicas.onTime();
		Engine.Run(0.5f);
		// The death comes 0.5 s into a slow motion, so onMuere must cancel it at once: timeScale
		// goes back to 1 and the SlowMotion track is stopped with its volume at 0.
		Marcador.voxels = 123.5f;
		Fisicas.onMuere();
		Assert.Equal(1, Time.timeScale);
		Assert.False(Pista("SlowMotion").isPlaying);
		Assert.Equal(0, Pista("SlowMotion").volume);
		Engine.Run(0.9f);
		Assert.Equal(123.5f, Marcador.voxels);
		Assert.False(Objeto(Final).activeSelf);
		Engine.Run(0.2f);
		Assert.False(Personaje.corriendo);
		Assert.True(Objeto(Final).activeSelf);
		Engine.Run(2);
		// 123.5 voxels shows as "123": the fraction is dropped.
		Assert.Equal("123", Componente<TextMesh>(Final + "/Marcador/Texto Metros").text);
		Assert.Equal(1, Pista("OffGame").volume, 2);
	}

	[Fact]
	public void RepetirArrancaAntesConTuboNuevoYMenuVuelveAlMenu() {
		Carga();
		Juega();
		Muere(50);
		Engine.Run(2.5f);
		// The current track pieces are kept, so 424 can check that the retry detached every one of
		// them from Recorrido.
		Transform[] viejas = Recorrido.transform.Cast<Transform>().ToArray();
		float t = Time.unscaledTime;
		Orden("tecla R");
		while (!Personaje.corriendo && Time.unscaledTime - t < 20)
			Engine.Frame();
		Assert.InRange(Time.unscaledTime - t, 8.3f, 8.8f);
		Assert.False(Objeto(Final).activeSelf);
		Assert.InRange(Marcador.voxels, 0f, 1f);
		Assert.DoesNotContain(viejas, v => v.parent != null);

		Muere(50);
		Engine.Run(2.5f);
		Orden("tecla Escape");
		Engine.Run(2);
		Assert.False(Objeto(Final).activeSelf);
		Assert.Equal(-272, Y(Jugar), 1);
		// After the menu, the rider sits back within 0.01 of Recorrido.Punto(0.1f), the start of
		// the path.
		Assert.True((Recorrido.Punto(0.1f) - Personaje.transform.localPosition).magnitude < 0.01f);
	}

	[Theory]
	[InlineData(0, 999.9f, 999, "")]
	[InlineData(100, 89.9f, 100, "")]
	[InlineData(100, 90, 100, "EnBuscaDelTrono")]
	[InlineData(100, 100.9f, 100, "EnBuscaDelTrono")]
	[InlineData(100, 199, 199, "RecordMan")]
	[InlineData(100, 200, 200, "RecordMan DobleONada")]
	[InlineData(1000, 1000, 1000, "EnBuscaDelTrono Astral")]
	[InlineData(2000, 2499, 2499, "RecordMan Astral")]
	[InlineData(2000, 2500, 2500, "RecordMan Astral Sideral")]
	[InlineData(4000, 4999, 4999, "RecordMan Astral Sideral")]
	[InlineData(2500, 5000, 5000, "RecordMan DobleONada Astral Sideral Interestelar")]
	public void AlMorirSeGuardaElRecordYSeNotificanLosLogros(int previo, float voxels, int record, string logros) {
		PlayerPrefs.SetInt("prefRecord", previo);
		Carga(true);
		// Without the id and token from this message, the web build sends no stat request (see
		// JuegoTests 802), and the distancia URL checked in 456 would not be made.
		Orden("mensaje General Datos \"id|token\"");
		Juega();
		Muere(voxels);
		Assert.Equal(record, PlayerPrefs.GetInt("prefRecord"));
		// Both lists are sorted before comparing, so only which achievements fire is checked, not
		// their order.
		Assert.Equal(logros.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(l => "Logro:" + l).OrderBy(l => l),
			GA.Events.Where(e => e.StartsWith("Logro:")).OrderBy(e => e));
		Assert.Contains(WWW.Urls, u => u.Contains("p=distancia|" + Mathf.FloorToInt(voxels) + "|"));
	}
}
