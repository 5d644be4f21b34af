// Builds the game's scenes in code, in place of Unity's scene files: "splash", and "main" with every public field
// of the scripts filled as they use it.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers two scene builders with Engine, which runs one when Engine.Load names it. "splash" is
/// a single object carrying the health script. "main" first makes inactive templates: three tower
/// layers, a text mesh and three shuizi meshes. It then builds the camera, the tower root, the ball
/// with its two particle children, the cap, the endless and level managers, and a canvas of UI
/// panels. Last, it copies references into the scripts' public fields. That wiring comes after
/// every object exists, and a script's Start runs only on the next Engine.Frame, so each field is
/// filled before any script reads it.
/// </summary>
public static class Scenes {
	// The layers go down this far apart, in laycreat and wuxian alike.
	public const float Heigh = -3f;
	// The ball falls at (0.8, -0.9) from the tower's axis; each layer rings the axis with 8 tiles at that distance.
	static readonly float radius = (float)Math.Sqrt(0.8 * 0.8 + 0.9 * 0.9), ballAngle = (float)Math.Atan2(-0.9, 0.8);
	/// <summary>
	/// Names the eleven UI panels that BuildMain creates, in the order it creates them; quit sits
	/// under pause rather than straight under the canvas.
	/// </summary>
	public static readonly string[] Panels = { "BeginUI", "jiaoxue", "score", "relifefather", "gameover", "pause", "quit",
		"levelUI", "bollChange", "giftbuy", "giftbuy2" };

	/// <summary>
	/// Adds both builders to Engine's table, replacing any earlier ones of the same name. It must
	/// run before Engine.Load, which looks the scene name up in that table.
	/// </summary>
	public static void Register() {
		Engine.Register("splash", () => new GameObject("health", typeof(health)));
		Engine.Register("main", BuildMain);
	}

	/// <summary>
	/// Parenting goes through Transform.parent, which keeps the world pose, so a child of a scaled
	/// object gets the inverse local scale. For example, tuowei under the ball scaled 0.4 ends with
	/// localScale 2.5 and a world scale of 1.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] types) {
		GameObject o = new GameObject(name, types);
		if (parent != null) o.transform.parent = parent.transform;
		return o;
	}

	/// <summary>
	/// With no types the object gets only a RectTransform. Callers that pass types name
	/// RectTransform themselves, since a list without it gives a plain Transform. A child made
	/// active still stays hidden while any parent is inactive.
	/// </summary>
	static GameObject Ui(string name, GameObject parent, bool active, params Type[] types) {
		GameObject o = Make(name, parent, types.Length == 0 ? new[] { typeof(RectTransform) } : types);
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// Tile k takes tags[k], or the last tag once k passes the end, so one tag marks all eight
	/// tiles and layfather2's list makes only tile 7 a "cube2". Tile k sits at ballAngle plus k
	/// times 45 degrees on the radius. So tile 0 lies at (0.8, 0, -0.9), right under the falling
	/// ball, and tile 2 is a quarter turn on.
	/// </summary>
	static GameObject Layer(string name, GameObject parent, Material material, params string[] tags) {
		GameObject layer = Make(name, parent);
		layer.tag = "lay";
		for (int k = 0; k < 8; k++) {
			GameObject tile = Make("tile" + k, layer, typeof(MeshRenderer), typeof(Collider));
			tile.tag = tags[Math.Min(k, tags.Length - 1)];
			// A "cube2" tile takes the yellow resource in place of the layer's material.
			tile.GetComponent<MeshRenderer>().sharedMaterial = tile.tag == "cube2" ? Resources.Load<Material>("yellow") : material;
			double a = ballAngle + k * Math.PI / 4;
			tile.transform.localPosition = new Vector3(radius * (float)Math.Cos(a), 0, radius * (float)Math.Sin(a));
			tile.transform.localScale = new Vector3(0.6f, 0.3f, 0.6f);
		}
		return layer;
	}

	static void BuildMain() {
		// Templates sit under an inactive object, so that they neither update nor are found.
		GameObject prefabs = Make("prefabs", null);
		prefabs.SetActive(false);
		// One Material object is shared by both ordinary templates, so "tile" is the name their
		// tiles report through sharedMaterial.
		Material tile = new Material("tile");
		GameObject layfather = Layer("layfather", prefabs, tile, "cube");
		GameObject layfather2 = Layer("layfather2", prefabs, tile, "cube", "cube", "cube", "cube", "cube", "cube", "cube", "cube2");
		GameObject layfather3 = Layer("layfather3", prefabs, new Material("finish"), "cube3");
		GameObject addone = Make("addone", prefabs, typeof(TextMesh));
		// Each shuizi mesh gets a material of its own, so a colour set on one does not reach the
		// others.
		GameObject[] shuizi = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			shuizi[i] = Make("shuizi" + i, prefabs, typeof(MeshRenderer));
			shuizi[i].GetComponent<MeshRenderer>().sharedMaterial = new Material("shuizi" + i);
		}

		GameObject camera = Make("Main Camera", null);
		camera.transform.position = new Vector3(0.8f, 4f, -9f);
		GameObject world = Make("world", null, typeof(Sceneschange));
		GameObject zhuzi = Make("zhuzi", world);
		// The ball is a root object, outside world. Its scale is set before tuowei and baozha are
		// parented to it, so both keep a world scale of 1.
		GameObject boll = Make("boll", null, typeof(Rigidbody), typeof(Collider), typeof(AudioSource), typeof(bollMove));
		boll.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		Make("tuowei", boll, typeof(ParticleSystem));
		GameObject baozha = Make("baozha", boll, typeof(ParticleSystem));
		GameObject gaizi = Make("gaizi", null);
		Make("gaizi mesh", gaizi);
		// The endless manager starts active and the level manager inactive, so at first only
		// laycreat gets Start and Update from the engine.
		GameObject gamemannerge = Make("gamemannerge", null, typeof(laycreat));
		GameObject gamemannerge2 = Make("gamemannerge2", null, typeof(wuxian));
		gamemannerge2.SetActive(false);

		// The canvas carries four scripts, and its AudioSource is the one handed to the shop as
		// qiandaoMusic.
		GameObject canvas = Make("Canvas", null, typeof(AudioSource), typeof(PayAD), typeof(bollMatrielChange), typeof(GamePasue));
		GameObject beginUI = Ui("BeginUI", canvas, true);
		GameObject tip = Ui("tip", beginUI, true, typeof(RectTransform), typeof(TextEffect));
		tip.GetComponent<RectTransform>().sizeDelta = new Vector2(230, 230);
		GameObject giftbutton1 = Ui("giftbutton1", beginUI, true);
		GameObject libao = Ui("libao", giftbutton1, true, typeof(RectTransform), typeof(libaoEffect));
		GameObject giftbutton2 = Ui("giftbutton2", beginUI, true);
		GameObject jiaoxue = Ui("jiaoxue", canvas, true);
		GameObject score = Ui("score", canvas, true);
		GameObject scoretext = Ui("scoretext", score, true, typeof(RectTransform), typeof(Text));
		// Panels built inactive stay out of GameObject.Find and get no Update until a script
		// activates them. Their children are made active, so showing a panel shows them too.
		GameObject relifefather = Ui("relifefather", canvas, false, typeof(RectTransform), typeof(Slider));
		GameObject maxscore1 = Ui("maxscore1", relifefather, true, typeof(RectTransform), typeof(Text));
		GameObject score2 = Ui("score2", relifefather, true, typeof(RectTransform), typeof(Text));
		GameObject relife = Ui("relife", relifefather, true);
		GameObject gameover = Ui("gameover", canvas, false);
		GameObject score3 = Ui("score3", gameover, true, typeof(RectTransform), typeof(Text));
		GameObject pause = Ui("pause", canvas, false);
		GameObject quit = Ui("quit", pause, true);
		GameObject levelUI = Ui("levelUI", canvas, false);
		GameObject levelfirsttext = Ui("levelfirsttext", levelUI, true, typeof(RectTransform), typeof(Text));
		GameObject levelsecondtext = Ui("levelsecondtext", levelUI, true, typeof(RectTransform), typeof(Text));
		GameObject levelslider = Ui("levelslider", levelUI, true, typeof(RectTransform), typeof(Slider));
		// The level banner waits off screen, to the right.
		GameObject levelstext = Ui("levelstext", levelUI, true, typeof(RectTransform), typeof(Text));
		// levelUI sits at the origin with scale 1, so this world position becomes a local x of
		// 1800.
		levelstext.transform.position = new Vector3(1800, 0, 0);
		GameObject bollChange = Ui("bollChange", canvas, false);
		GameObject collectnum = Ui("collectnum", bollChange, true);
		GameObject collcttext = Ui("collcttext", bollChange, true, typeof(RectTransform), typeof(Text));
		// bollImage[i] is the toggle of skin i, and each toggle has a Background and a Checkmark
		// image beneath it.
		GameObject[] bollImage = new GameObject[20];
		for (int i = 0; i < 20; i++) {
			bollImage[i] = Ui("skin" + i, bollChange, true, typeof(RectTransform), typeof(Toggle));
			Ui("Background", bollImage[i], true, typeof(RectTransform), typeof(Image));
			Ui("Checkmark", bollImage[i], true, typeof(RectTransform), typeof(Image));
		}
		GameObject giftbuy = Ui("giftbuy", canvas, false);
		// firstbuy and secondbuy start hidden inside gift panels that are hidden too, so each
		// needs its own activation besides its panel's.
		GameObject firstbuy = Ui("firstbuy", giftbuy, false);
		GameObject giftbuy2 = Ui("giftbuy2", canvas, false);
		GameObject secondbuy = Ui("secondbuy", giftbuy2, false);

		bollMove b = boll.GetComponent<bollMove>();
		laycreat l = gamemannerge.GetComponent<laycreat>();
		bollMatrielChange shop = canvas.GetComponent<bollMatrielChange>();

		// Both tower managers get the same layer templates, a turning speed of 20 and the layer
		// spacing Heigh; the level manager also gets the third template and more UI.
		Sceneschange s = world.GetComponent<Sceneschange>();
		s.BeginUI = beginUI; s.bollMove = b; s.laycreat = l; s.jiaoxue = jiaoxue; s.score = score; s.quit = quit;
		s.gamemannerge = gamemannerge; s.gamemannerge2 = gamemannerge2; s.boll = boll; s.gaizi = gaizi; s.gamepause = pause;

		b.boll = boll; b.gaizi = gaizi; b.camera = camera.transform; b.laycreat = l; b.scoretext = scoretext.GetComponent<Text>();
		b.bollAudio = boll.GetComponent<AudioSource>(); b.gameover = gameover; b.relifefather = relifefather; b.zhuzi = zhuzi;
		// A new skybox material is made on each build of main, so a tint set in one run does not
		// carry into the next load.
		b.shuiziArray = shuizi; b.baozha = baozha; b.addone = addone; b.skybox = new Material("skybox"); b.maxscore1 = maxscore1;
		b.score2 = score2; b.score3 = score3; b.relife = relife;

		l.layfather = layfather; l.layfather2 = layfather2; l.anglarSpeed = 20; l.zhuzi = zhuzi; l.heigh = Heigh; l.bollMove = b;
		l.jiaoxue = jiaoxue;

		// Only the level manager receives the finish template layfather3, along with references to
		// laycreat and Sceneschange.
		wuxian w = gamemannerge2.GetComponent<wuxian>();
		w.layfather = layfather; w.layfather2 = layfather2; w.layfather3 = layfather3; w.anglarSpeed = 20; w.zhuzi = zhuzi;
		w.heigh = Heigh; w.bollMove = b; w.jiaoxue = jiaoxue; w.laycreat = l; w.sceneschange = s; w.boll = boll; w.gaizi = gaizi;
		w.levelUI = levelUI; w.levelfirsttext = levelfirsttext.GetComponent<Text>(); w.levelsecondtext = levelsecondtext.GetComponent<Text>();
		w.levelslider = levelslider.GetComponent<Slider>(); w.levelstext = levelstext.GetComponent<RectTransform>();

		shop.bollChange = bollChange; shop.collectnum = collectnum; shop.collcttext = collcttext; shop.bollImage = bollImage;
		shop.qiandaoMusic = canvas.GetComponent<AudioSource>(); shop.bollMove = b; shop.giftbutton1 = giftbutton1;
		shop.giftbutton2 = giftbutton2; shop.giftbuy = giftbuy; shop.giftbuy2 = giftbuy2; shop.firstbuy = firstbuy; shop.secondbuy = secondbuy;

		PayAD pay = canvas.GetComponent<PayAD>();
		pay.bollmove = b; pay.bollMatrielChange = shop;
		canvas.GetComponent<GamePasue>().pause = pause;
		TextEffect effect = tip.GetComponent<TextEffect>();
		effect.text = tip.GetComponent<RectTransform>(); effect.changespeed = 800;
		libao.GetComponent<libaoEffect>().libao = libao.GetComponent<RectTransform>();
	}
}
