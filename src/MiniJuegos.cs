/*
 * Posts game stats to a remote API as signed GET requests. Inicializa must run first: it attaches
 * the component, keeps the instance that runs request coroutines and stores app_id. User id and
 * token arrive later through Datos, and Stat sends nothing until both are non-empty.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

public class MiniJuegos : MonoBehaviour
{
	#region Constructora
	public static string app_id = string.Empty;
	public static string user_id = string.Empty;
	public static string user_token = string.Empty;
	public static MiniJuegos instancia;
	#endregion

	#region Inicialización

	public static void Inicializa(GameObject go_general, string app_id)
	{
		// This overload finds the type by its name string.
		go_general.AddComponent("MiniJuegos");
		
		instancia = go_general.GetComponent<MiniJuegos>();
		MiniJuegos.app_id = app_id;
	}

	#endregion
	
	#region Métodos

	public static void Stat(string stat, int valor)
	{
		if (user_id != string.Empty && user_token != string.Empty)
		{

			string g = app_id;
			string a = "stat";
			string p = stat + "|" + valor + "|" + user_id + "|" + user_token;
			// The hash joins stat, salt, value, id and token with no separators, while p separates
			// its fields with '|'.
			string h = CalculaSHA1(stat + "YOUR_API_SALT" + valor + user_id + user_token);

			string url = "https://minijuegos.example/api/?g=" + g + "&a=" + a + "&p=" + p + "&h=" + h;
			instancia.StartCoroutine("LlamadaAPI", url);
			Application.ExternalCall("console.log", url.Replace(user_token, "***"));
		}
	}

	private IEnumerator LlamadaAPI(string url)
	{
		WWW petForm = new WWW(url);
		yield return petForm;
	}

	private static string CalculaSHA1(string cadena)
	{
		SHA1 sha1 = SHA1.Create();
		ASCIIEncoding enc = new ASCIIEncoding();

        byte[] enc_cadena = null;
		
        StringBuilder hash_cadena = new StringBuilder();

        enc_cadena = sha1.ComputeHash(enc.GetBytes(cadena));

        for (int n = 0; n < enc_cadena.Length; n++)
        {
            // Two lowercase hex digits per byte give 40 characters for SHA-1's 20-byte digest.
            hash_cadena.AppendFormat("{0:x2}", enc_cadena[n]);
        }

        return hash_cadena.ToString();
	}

	#endregion

	#region Métodos Aplicación Externa

	private void Awake()
	{
		if(General.PLATAFORMA == General.Plataformas.WebPlayer)
		{
			Application.ExternalCall("datos_get");
		}
	}

	public void Datos(string datos)
	{
		// Expects at least "id|token"; with fewer fields, reading dat[1] throws.
		string[] dat = datos.Split('|');
		user_id = dat[0];
		user_token = dat[1];
	}

	#endregion
}
