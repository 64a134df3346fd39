/*
 * Records one-time achievements and forwards them as stats. Gameplay code calls the static
 * Notifica with a Logro value. For most values, Notifica checks the matching Preferencias flag,
 * sets it, sends a GA event, posts a MiniJuegos stat and logs. Update advances a shared clock that
 * lets Notifica tell a single boost from two boosts within ten seconds. Distancia has no flag and
 * posts its value on every call.
 */
using UnityEngine;

public class Logros : MonoBehaviour
{
	#region Variables

	public enum Logro
	{
		SlowMotion,
		Caida,
		Turbo,
		Biturbo,
		PilotoAltura,
		RecordMan,
		DobleONada,
		EnBuscaDelTrono,
		Hyperloop,
		Astral,
		Sideral,
		Interestelar,
		Distancia
	}

	/// <summary>
	/// Seconds of scaled game time summed by Update. It is static, so every caller reads the same
	/// clock.
	/// </summary>
	public static float tiempoTranscurrido = 0;
	/// <summary>
	/// Clock value of the last boost counted as Turbo; 0 means none has been stored yet.
	/// </summary>
	public static float tiempoUltimoBote;
	public static float tiempoSalto;
	public static float tiempoGiro;

	#endregion
	
	#region Métodos

	/// <summary>
	/// variable is read only for Distancia. For each flagged achievement, a call does nothing once
	/// its Preferencias flag is true.
	/// </summary>
	public static void Notifica(Logro logro, int variable = 0)
	{
		// Comprueba la consecución de logros y su primera ejecución.

		if (logro == Logro.SlowMotion)
		{
			if (!Preferencias.logroSlow)
			{
				Preferencias.logroSlow = true;
				GA.API.Design.NewEvent("Logro:SlowMotion");
				MiniJuegos.Stat("slowmotion", 1);
				Debug.Log("LOGRO : SlowMotion");
			}
		}
		if (logro == Logro.Caida)
		{
			if (!Preferencias.logroCaida)
			{
				Preferencias.logroCaida = true;
				GA.API.Design.NewEvent("Logro:Caida");
				MiniJuegos.Stat("caida_extrema", 1);
				Debug.Log("LOGRO : Caida");
			}
		}
		if (logro == Logro.Turbo)
		{
			// Boosts at 3 s, 8 s and 20 s: the first finds 0 stored and counts as Turbo, storing
			// 3. The second comes 5 s later and counts as Biturbo. The third is 17 s after 3, so
			// it counts as Turbo again and stores 20.
			if (tiempoUltimoBote == 0 || (tiempoTranscurrido - tiempoUltimoBote) > 10f)
			{
				if (!Preferencias.logroTurbo)
				{
					Preferencias.logroTurbo = true;
					GA.API.Design.NewEvent("Logro:Turbo");
					MiniJuegos.Stat("turboinmunidad", 1);
					Debug.Log("LOGRO : Turbo");
				}
				// The time of each boost that counts as Turbo is stored, so later boosts are
				// measured against it.
				tiempoUltimoBote = tiempoTranscurrido;
			}
			else if ((tiempoTranscurrido - tiempoUltimoBote) <= 10f)
			{
				// Biturbo leaves tiempoUltimoBote untouched, so the window is measured from the
				// last Turbo boost.
				if (!Preferencias.logroBiturbo)
				{
					Preferencias.logroBiturbo = true;
					GA.API.Design.NewEvent("Logro:Biturbo");
					MiniJuegos.Stat("biturbo", 1);
					Debug.Log("LOGRO : Biturbo");
				}
			}
		}
		if (logro == Logro.PilotoAltura)
		{
			if (!Preferencias.logroPilotoAltura)
			{
				Preferencias.logroPilotoAltura = true;
				GA.API.Design.NewEvent("Logro:PilotoAltura");
				MiniJuegos.Stat("piloto_de_altura", 1);
				Debug.Log("LOGRO : Piloto Altura");
			}
		}
		if (logro == Logro.RecordMan)
		{
			if (!Preferencias.logroRecordMan)
			{
				Preferencias.logroRecordMan = true;
				GA.API.Design.NewEvent("Logro:RecordMan");
				MiniJuegos.Stat("recordman", 1);
				Debug.Log("LOGRO : Record Man");
			}
		}
		if (logro == Logro.DobleONada)
		{
			if (!Preferencias.logroDobleONada)
			{
				Preferencias.logroDobleONada = true;
				GA.API.Design.NewEvent("Logro:DobleONada");
				MiniJuegos.Stat("doble_o_nada", 1);
				Debug.Log("LOGRO : Doble o nada");
			}
		}
		if (logro == Logro.EnBuscaDelTrono)
		{
			if (!Preferencias.logroEnBuscaDelTrono)
			{
				Preferencias.logroEnBuscaDelTrono = true;
				GA.API.Design.NewEvent("Logro:EnBuscaDelTrono");
				MiniJuegos.Stat("en_busca_del_trono", 1);
				Debug.Log("LOGRO : En busca del trono");
			}
		}
		if (logro == Logro.Astral)
		{
			if (!Preferencias.logroAstral)
			{
				Preferencias.logroAstral = true;
				GA.API.Design.NewEvent("Logro:Astral");
				MiniJuegos.Stat("astral", 1);
				Debug.Log("LOGRO : Astral");
			}
		}
		if (logro == Logro.Sideral)
		{
			if (!Preferencias.logroSideral)
			{
				Preferencias.logroSideral = true;
				GA.API.Design.NewEvent("Logro:Sideral");
				MiniJuegos.Stat("sideral", 1);
				Debug.Log("LOGRO : Sideral");
			}
		}
		if (logro == Logro.Interestelar)
		{
			if (!Preferencias.logroInterestelar)
			{
				Preferencias.logroInterestelar = true;
				GA.API.Design.NewEvent("Logro:Interestelar");
				MiniJuegos.Stat("interestelar", 1);
				Debug.Log("LOGRO : Interestelar");
			}
		}
		if (logro == Logro.Hyperloop)
		{
			if (!Preferencias.logroHyperloop)
			{
				Preferencias.logroHyperloop = true;
				GA.API.Design.NewEvent("Logro:Hyperloop");
				MiniJuegos.Stat("hyperloop", 1);
				Debug.Log("LOGRO : Hyperloop");
			}
		}

		if (logro == Logro.Distancia)
		{
			// The caller's value becomes the stat amount, and the stat is posted again on every
			// call.
			MiniJuegos.Stat("distancia", variable);
		}
	}

	public void Update()
	{
		// Time.deltaTime follows Time.timeScale, so slowed play advances the boost clock less and
		// paused play not at all.
		tiempoTranscurrido += Time.deltaTime;
	}

	#endregion
}
