/*
 * Builds the object tree that the game's scripts look up by name, fills in the inspector values
 * they read, and then hands the scene to Engine. Carga resets the engine, sets the platform and
 * builds everything through Construye before calling Engine.Load, so every object and field is in
 * place before any script wakes. Construye puts General at the root, with Interfaz and Recorrido
 * under it. Pantallas, Personaje and the two template builders fill in their subtrees. The helpers
 * Hijo, Fondo, Boton and Switch give each object its components, position and named sprites.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds the game's scene as the editor would have saved it (shared/DESIGN.md, "The scene"): the
/// objects the scripts look up, their components and inspector fields, with blank named sprites and
/// materials. Tests reuse it.
/// </summary>
public static class Escena {

	// MÉTODOS PÚBLICOS

	/// <summary>
	/// A new world with the scene loaded (Awake and Start pending as in the engine); returns General.
	/// </summary>
	public static GameObject Carga(bool web) {
		// Reset runs before anything is created, so objects from an earlier Carga do not end up in
		// this scene.
		Engine.Reset();
		// The platform is chosen before the scene is built and loaded, so it is already set when
		// the scripts run.
		General.PLATAFORMA = web ? General.Plataformas.WebPlayer : General.Plataformas.Android;
		GameObject general = Construye();
		// Load is called only after Construye has assigned every reference, so the scripts find
		// them filled in when they wake.
		Engine.Load();
		return general;
	}

	/// <summary>
	/// A child of padre (a root when null) at the local origin, with the given components in order.
	/// </summary>
	public static GameObject Hijo(GameObject padre, string nombre, params Type[] componentes) {
		GameObject go = new GameObject(nombre);
		// With a null padre the object stays a root, as General and the two templates do.
		if (padre != null)
			go.transform.parent = padre.transform;
		// Position and rotation are reset after parenting, so they are relative to padre whatever
		// padre's own transform is.
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		// Components are added by full type name, in the order given.
		foreach (Type tipo in componentes)
			go.AddComponent(tipo.FullName);
		return go;
	}

	/// <summary>
	/// Works like the plain overload, then places the object at (x, y) in padre's space; z stays 0.
	/// </summary>
	public static GameObject Hijo(GameObject padre, string nombre, float x, float y, params Type[] componentes) {
		GameObject go = Hijo(padre, nombre, componentes);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// ESCENA

	private static GameObject Construye() {
		// General carries General, Preferencias and Logros on one object, and it is what Carga
		// returns.
		GameObject general = Hijo(null, "General", typeof(General), typeof(Preferencias), typeof(Logros));
		GameObject interfaz = Hijo(general, "Interfaz", typeof(Interfaz));
		// Every interface child at local z 0 therefore sits at world z -1000.
		interfaz.transform.localPosition = new Vector3(0, 0, -1000);
		GameObject sonidos = Hijo(interfaz, "Sonidos", typeof(Sonidos));
		// Ten children, each named after one track and each holding one AudioSource.
		foreach (string pista in new[] { "OffGame", "InGame", "Over", "Click", "Cartela 1", "Contador", "Segundos Tick", "Muerte", "SlowMotion", "Power Up" })
			Hijo(sonidos, pista, typeof(AudioSource));

		GameObject camaraGUI = Hijo(interfaz, "Camara GUI", typeof(Camera));
		// This puts the camera at world z -1010, ten units in front of the interface.
		camaraGUI.transform.localPosition = new Vector3(0, 0, -10);
		Camera camara = camaraGUI.GetComponent<Camera>();
		camara.orthographic = true;
		// Orthographic size 360 over 720 pixels gives 2 * 360 / 720 = 1 world unit per pixel, so
		// interface positions read as pixels from the screen centre.
		camara.orthographicSize = 360;
		camara.pixelWidth = 1280;
		camara.pixelHeight = 720;

		GameObject vineta = Hijo(interfaz, "Vineta", typeof(SpriteRenderer));
		vineta.GetComponent<SpriteRenderer>().sprite = new Sprite("vineta");

		// ZONA TACTIL: delante de todo lo que ve la cámara GUI
		GameObject controles = Hijo(interfaz, "Controles Moviles", typeof(ControlesMoviles));
		// ControlesMoviles receives the GUI camera here, not by its own lookup.
		controles.GetComponent<ControlesMoviles>().camaraGUI = camara;
		GameObject zona = Hijo(controles, "Zona Tactil", typeof(BoxCollider));
		// At world z -1005 the zone lies between the camera (-1010) and the screens (-1000).
		zona.transform.localPosition = new Vector3(0, 0, -5);
		// At one unit per pixel, 1280 by 720 units cover the whole GUI view.
		zona.GetComponent<BoxCollider>().size = new Vector3(1280, 720, 1);

		Pantallas(interfaz, camara);

		// Recorrido and Paredes share one object; Paredes finds its Recorrido with GetComponent in
		// Awake.
		GameObject recorrido = Hijo(general, "Recorrido", typeof(Recorrido), typeof(Paredes));
		Paredes paredes = recorrido.GetComponent<Paredes>();
		// Both templates are built inactive; Paredes instantiates them under itself and activates
		// each copy.
		paredes.plantillaPlaca = PlantillaPlaca();
		paredes.plantillaBonus = PlantillaBonus();

		// Interfaz is wired last, once the rider and the track exist.
		Interfaz i = interfaz.GetComponent<Interfaz>();
		i.personaje = Personaje(general, vineta);
		i.recorrido = recorrido.GetComponent<Recorrido>();
		return general;
	}

	private static PersonajeGuiado Personaje(GameObject general, GameObject vineta) {
		GameObject personaje = Hijo(general, "Personaje", typeof(PersonajeGuiado));
		// The nesting is Personaje / Moto / Moto / Moto: the camera-and-controls object, its
		// physics child and the animated child all share one name.
		GameObject moto = Hijo(personaje, "Moto", typeof(PersonajeCamara), typeof(PersonajeControles));
		moto.GetComponent<PersonajeCamara>().vinetaGameObject = vineta;
		Hijo(moto, "Camara 3D", typeof(Camera)).GetComponent<Camera>().fieldOfView = 90;
		// The physics object sits 18.5 below its parent, the same offset Paredes keeps between the
		// bike and the tube's axis.
		GameObject fisicas = Hijo(moto, "Moto", 0, -18.5f, typeof(PersonajeFisicas));
		Hijo(fisicas, "Moto", typeof(Animator));
		Hijo(fisicas, "Cola");
		Hijo(fisicas, "Particulas Explosion", typeof(ParticleSystem));
		Hijo(fisicas, "Particulas Velocidad", typeof(ParticleSystem));
		// Contacto is only a point, 5 below the physics object, with no component beyond its
		// Transform.
		Hijo(fisicas, "Contacto", 0, -5);
		GameObject morro = Hijo(fisicas, "Morro", typeof(PersonajeMorro), typeof(SphereCollider));
		// Morro is 2 ahead on local z with a sphere of radius 1.5; a bonus trigger has radius 3,
		// so, scale aside, the two meet when their centres are within 4.5.
		morro.transform.localPosition = new Vector3(0, 0, 2);
		morro.GetComponent<SphereCollider>().radius = 1.5f;
		return personaje.GetComponent<PersonajeGuiado>();
	}

	/// <summary>
	/// Every screen starts hidden, where its own hide animation leaves it.
	/// </summary>
	private static void Pantallas(GameObject interfaz, Camera camara) {
		GameObject principal = Hijo(interfaz, "Pantalla Principal", typeof(PantallaPrincipal));
		// The logo starts at y 800, beyond the view's top edge at 360.
		Hijo(principal, "Logo Motor Speed", 0, 800, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = new Sprite("logo");
		// The menu buttons at y -422 lie below the view's lower edge at -360, so they start out of
		// sight along with their screen.
		Boton(principal, "Principal Boton Comandos", -300, -422, "comandos", false);
		Boton(principal, "Principal Boton Jugar", 0, -422, "jugar", false);
		Boton(principal, "Principal Boton Opciones", 300, -422, "opciones", false);

		// COMANDOS
		GameObject comandos = Hijo(interfaz, "Pantalla Principal Comandos", typeof(PantallaPrincipalComandos));
		// Fondo names the sprite after the screen, here "Pantalla Principal Comandos fondo".
		Fondo(comandos);
		Boton(comandos, "Boton Atras", 0, -420, "atras", false);
		GameObject instrucciones = Hijo(comandos, "Instrucciones", 0, 575, typeof(Instrucciones));
		Instrucciones ins = instrucciones.GetComponent<Instrucciones>();
		ins.instrucciones1Mobile = new Sprite("instrucciones1 mobile");
		ins.instrucciones1Desktop = new Sprite("instrucciones1 desktop");
		ins.instrucciones2 = new Sprite("instrucciones2");
		ins.instrucciones3 = new Sprite("instrucciones3");
		ins.punto1 = new Sprite("punto1");
		ins.punto2 = new Sprite("punto2");
		ins.punto3 = new Sprite("punto3");
		// Both renderers start without a sprite; the Instrucciones fields above hold the sprites
		// to choose from.
		Hijo(instrucciones, "Comandos Instrucciones", typeof(SpriteRenderer));
		Hijo(instrucciones, "Puntos", 0, -200, typeof(SpriteRenderer));
		// The three dots are buttons 40 apart on the row at y -200 and keep the default hover
		// offset.
		Boton(instrucciones, "Punto 1", -40, -200, "punto 1");
		Boton(instrucciones, "Punto 2", 0, -200, "punto 2");
		Boton(instrucciones, "Punto 3", 40, -200, "punto 3");

		// OPCIONES
		GameObject opciones = Hijo(interfaz, "Pantalla Principal Opciones", typeof(PantallaPrincipalOpciones));
		opciones.GetComponent<PantallaPrincipalOpciones>().camaraGUI = camara;
		Fondo(opciones);
		// The bar sits at y 500, above the view; its controls are 110 apart, with Cerrar at x 560.
		GameObject barra = Hijo(opciones, "Barra", 0, 500, typeof(SpriteRenderer));
		Switch(barra, "Boton Sonido", -110, 0, "sonido");
		Switch(barra, "Boton Musica", 0, 0, "musica");
		Boton(barra, "Boton Pantalla Completa", 110, 0, "pantalla completa");
		Boton(barra, "Boton Cerrar", 560, 0, "cerrar");

		// SALIR Y PAUSA
		GameObject salir = Hijo(interfaz, "Pantalla Salir", 0, 800, typeof(PantallaSalir));
		Boton(salir, "Boton Si", -100, -50, "si");
		Boton(salir, "Boton No", 100, -50, "no");

		GameObject pausa = Hijo(interfaz, "Pantalla Pausa", 0, -800, typeof(PantallaPausa));
		Boton(pausa, "Boton Continuar", 0, 100, "continuar");
		Boton(pausa, "Boton Menu", 0, 0, "menu");
		Boton(pausa, "Boton Comandos", 0, -100, "comandos");
		Boton(pausa, "Boton Pantalla Completa", 100, -200, "pantalla completa");
		Switch(pausa, "Boton Sonido", -100, -200, "sonido");
		Switch(pausa, "Boton Musica", 0, -200, "musica");

		// FINAL
		GameObject final = Hijo(interfaz, "Pantalla Final", typeof(PantallaFinal));
		Fondo(final);
		GameObject marcadorFinal = Hijo(final, "Marcador", 0, 550, typeof(SpriteRenderer));
		Hijo(marcadorFinal, "Texto Metros", typeof(TextMesh));
		Boton(final, "Boton Menu", -150, -450, "menu", false);
		Boton(final, "Boton Repetir", 150, -450, "repetir", false);
		// Final is the only screen left inactive; Interfaz activates it on death and deactivates
		// it once it is hidden.
		final.SetActive(false);

		// CONTADOR Y MARCADORES
		GameObject contador = Hijo(interfaz, "Contador", typeof(Contador));
		// The four faces shown during the countdown: 3, 2, 1 and Go.
		Contador c = contador.GetComponent<Contador>();
		c.circulo3 = new Sprite("circulo3");
		c.circulo2 = new Sprite("circulo2");
		c.circulo1 = new Sprite("circulo1");
		c.circuloGo = new Sprite("circuloGo");
		Hijo(contador, "Circulo Fondo", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = new Sprite("circulo fondo");
		// The ring uses a MeshRenderer with its own material, not a sprite.
		Hijo(contador, "Circulo", typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material("circulo");
		Hijo(contador, "Circulo Centro", typeof(SpriteRenderer));

		// The score sits near the top-left of the 1280 by 720 view (half sizes 640 and 360); the
		// jump bar at (420, 320) sits near the top-right.
		GameObject marcador = Hijo(interfaz, "Marcador", -520, 320, typeof(Marcador));
		Hijo(marcador, "Texto Marcador", typeof(TextMesh));
		GameObject salto = Hijo(interfaz, "Marcador Salto", 420, 320, typeof(MarcadorSalto));
		Hijo(salto, "Barra", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = new Sprite("barra salto");
	}

	// PLANTILLAS

	private static GameObject PlantillaPlaca() {
		GameObject placa = Hijo(null, "Placa", typeof(MeshRenderer), typeof(BoxCollider), typeof(Placa));
		// Tiles carry the "Paredes" tag.
		placa.tag = "Paredes";
		// Both materials are named "pista" and are assigned together as one array.
		placa.GetComponent<MeshRenderer>().materials = new[] { new Material("pista"), new Material("pista") };
		placa.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
		Placa p = placa.GetComponent<Placa>();
		p.materialNormal = new Material("normal");
		p.materialNormal2 = new Material("normal2");
		p.materialAcelerador = new Material("acelerador");
		p.materialTime = new Material("time");
		p.materialFake = new Material("fake");
		// The template stays an inactive root; Paredes parents each copy under itself and sets its
		// scale, which also stretches the unit box collider.
		placa.SetActive(false);
		return placa;
	}

	private static GameObject PlantillaBonus() {
		GameObject bonus = Hijo(null, "Bonus", typeof(SphereCollider), typeof(Bonus));
		SphereCollider esfera = bonus.GetComponent<SphereCollider>();
		// A trigger of radius 3 with no renderer.
		esfera.isTrigger = true;
		esfera.radius = 3;
		bonus.SetActive(false);
		return bonus;
	}

	// AYUDANTES

	private static void Fondo(GameObject pantalla) {
		Hijo(pantalla, "Fondo", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = new Sprite(pantalla.name + " fondo");
	}

	/// <summary>
	/// A button that slides by itself gets no hover offset: Boton adds it to the place it had at Awake.
	/// </summary>
	private static void Boton(GameObject padre, string nombre, float x, float y, string sprite, bool desplazaEncima = true) {
		// The renderer is added before the Boton script.
		GameObject go = Hijo(padre, nombre, x, y, typeof(SpriteRenderer), typeof(Boton));
		Boton b = go.GetComponent<Boton>();
		// A sprite "jugar" gives the names "jugar normal" and "jugar over".
		b.spriteNormal = new Sprite(sprite + " normal");
		b.spriteOver = new Sprite(sprite + " over");
		b.efectoOver = true;
		// By default the hover offset is (0, 5); false gives none.
		b.movimientoOver = desplazaEncima ? new Vector2(0, 5) : Vector2.zero;
		b.sonidoOver = true;
		go.GetComponent<SpriteRenderer>().sprite = b.spriteNormal;
	}

	private static void Switch(GameObject padre, string nombre, float x, float y, string sprite) {
		GameObject go = Hijo(padre, nombre, x, y, typeof(SpriteRenderer), typeof(BotonSwitch));
		BotonSwitch b = go.GetComponent<BotonSwitch>();
		b.spriteOnNormal = new Sprite(sprite + " on");
		b.spriteOnOver = new Sprite(sprite + " on over");
		b.spriteOffNormal = new Sprite(sprite + " off");
		b.spriteOffOver = new Sprite(sprite + " off over");
		b.efectoOver = true;
		// Switches start on, so the renderer shows the "on" sprite, for example "sonido on".
		b.estado = true;
		go.GetComponent<SpriteRenderer>().sprite = b.spriteOnNormal;
	}
}
