/*
 * Tests that check the track curve, the wall tiles placed along it, and how the bike reacts to
 * tile types and bonuses, using the Escenario helpers. PlacaEn casts from a point on the curve
 * outward through one of eight faces around the direction of travel. PlacaBajo casts from the bike
 * toward its Contacto child. Sujeta loads and starts a run and clears corriendoSinPasivaFisicas
 * before finding the tile underneath, which the rider tests then change before advancing the
 * engine.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RecorridoTests : Escenario {

	const string Moto = "General/Personaje/Moto/Moto";

	/// <summary>The tile hit from the axis at t, outward on face k of the rider's frame, or null.</summary>
	Placa PlacaEn(float t, int k) {
		// The downward ray is rolled about the forward axis by k times 45 degrees, so k from 0 to
		// 7 sweeps a full ring around the curve.
		Vector3 rayo = Quaternion.LookRotation(Recorrido.Direccion(t), Vector3.up) * Quaternion.Euler(0, 0, k * 45) * Vector3.down;
		RaycastHit hit;
		// Hits on colliders not tagged Paredes count as no tile, within a range of 25.
		if (!Physics.Raycast(new Ray(Recorrido.Punto(t), rayo), out hit, 25) || !hit.collider.CompareTag("Paredes"))
			return null;
		return hit.collider.GetComponent<Placa>();
	}

	/// <summary>The tile under the bike, as PersonajeFisicas finds it.</summary>
	static Placa PlacaBajo() {
		Transform moto = Objeto(Moto).transform;
		RaycastHit hit;
		// Unlike PlacaEn, this cast has no tag check.
		if (!Physics.Raycast(new Ray(moto.position, moto.Find("Contacto").position - moto.position), out hit, 100))
			return null;
		return hit.collider.GetComponent<Placa>();
	}

	/// <summary>A run started, the rider held in place with its physics running; returns the tile under it.</summary>
	Placa Sujeta() {
		Carga();
		Juega();
		Personaje.corriendoSinPasivaFisicas = false;
		Placa p = PlacaBajo();
		Assert.NotNull(p);
		return p;
	}

	// RECORRIDO

	[Fact]
	public void LaCurvaEsContinuaEnCadaUnionYAcabaEnElUltimoPunto() {
		Carga();
		float n = Recorrido.curvas;
		for (int c = 1; c < n; c++)
			Assert.True((Recorrido.Punto(c / n - 1e-4f) - Recorrido.Punto(c / n + 1e-4f)).magnitude < 1, "union " + c);
		Vector3[] puntos = (Vector3[])Privado(Recorrido, "puntosControl");
		// The end of the curve, at t = 1, must land on the last control point.
		Assert.True((Recorrido.Punto(1) - puntos[puntos.Length - 1]).magnitude < 1e-3f);
	}

	[Fact]
	public void NuevaCurvaConservaLosPuntosYAvanzaUnTramo() {
		Carga();
		Recorrido.Reset();
		Recorrido.Inicia();
		int puntos = Recorrido.puntos;
		float tramo = 1f / Recorrido.curvas;
		Vector3[] antes = new Vector3[9];
		for (int i = 0; i < 9; i++)
			antes[i] = Recorrido.Punto(i * 0.1f + tramo);
		Recorrido.NuevaCurva();
		Assert.Equal(puntos, Recorrido.puntos);
		for (int i = 0; i < 9; i++)
			Assert.True((Recorrido.Punto(i * 0.1f) - antes[i]).magnitude < 0.01f, "t " + i * 0.1f);
	}

	// PAREDES

	[Fact]
	public void IniciaPoneAnillosNormalesEnLaSalidaYPlacasEnCadaCurva() {
		Carga();
		// A fixed seed makes the random tile layout repeatable.
		UnityEngine.Random.seed = 1;
		Juega();
		// There are eight samples, from t = 0.025 to 0.375, and every face of each must hold a
		// Normal tile parented to Recorrido.
		for (float t = 0.025f; t < 0.4f; t += 0.05f)
			for (int k = 0; k < 8; k++) {
				Placa p = PlacaEn(t, k);
				Assert.True(p != null && p.tipo == Placa.Tipo.Normal, "t " + t + ", cara " + k);
				Assert.Equal(Recorrido.transform, p.transform.parent);
			}
		for (int c = 0; c < Recorrido.curvas; c++) {
			int placas = 0;
			for (int k = 0; k < 8; k++)
				if (PlacaEn((c + 0.3f) / Recorrido.curvas, k) != null) placas++;
			Assert.True(placas > 0, "curva " + c);
		}
	}

	[Fact]
	public void NuevaCurvaQuitaLasPlacasDeLaPrimeraYHaceLasDeLaUltima() {
		Carga();
		UnityEngine.Random.seed = 2;
		Juega();
		List<Placa> primera = new List<Placa>();
		foreach (float t in new[] { 0.05f, 0.15f })
			for (int k = 0; k < 8; k++)
				primera.Add(PlacaEn(t, k));
		Assert.DoesNotContain(null, primera);
		Recorrido.NuevaCurva();
		// Unity's overloaded == reports destroyed objects as null.
		Assert.All(primera, p => Assert.True(p == null));
		for (int i = 0; i < 6; i++) {
			int placas = 0;
			for (int k = 0; k < 8; k++)
				if (PlacaEn(0.8f + (i + 0.5f) / 30, k) != null) placas++;
			Assert.True(placas >= 4, "anillo " + i + ": " + placas);
		}
	}

	[Fact]
	public void UnPilotoSobreUnaPlacaFakeMuere() {
		Sujeta().tipo = Placa.Tipo.Fake;
		Engine.Run(0.2f);
		Assert.True(Personaje.muerto);
	}

	[Fact]
	public void UnPilotoSobreUnHuecoCae() {
		Sujeta();
		// The loop removes at most four tiles.
		for (int i = 0; i < 4 && PlacaBajo() != null; i++)
			Object.Destroy(PlacaBajo().gameObject);
		Assert.Null(PlacaBajo());
		// While Space is held, the bike is expected not to fall; it falls only after release.
		Orden("pulsa Space");
		Engine.Run(0.3f);
		Assert.False(Personaje.cayendo);
		Orden("suelta Space");
		Engine.Run(0.3f);
		Assert.True(Personaje.cayendo);
	}

	[Fact]
	public void UnPilotoSobreUnAceleradorBajaLaVelMedioSegundo() {
		Sujeta().tipo = Placa.Tipo.Acelerador;
		Engine.Run(0.2f);
		Assert.Equal(13.5f, PersonajeGuiado.vel);
	}

	[Fact]
	public void UnBonusRecogidoSumaDiezAlSaltoYDesaparece() {
		Sujeta();
		GameObject bonus = Object.Instantiate(Componente<Paredes>("General/Recorrido").plantillaBonus);
		bonus.transform.position = Objeto(Moto + "/Morro").transform.position;
		bonus.SetActive(true);
		Engine.Run(0.1f);
		// The expected 110 is the private _saltandoDisponible field read after the pickup.
		Assert.Equal(110f, (float)Privado(Componente<PersonajeControles>("General/Personaje/Moto"), "_saltandoDisponible"));
		Assert.True(bonus == null);
	}
}
