// The start: it does the host's part. It builds the scenes, runs the frames, turns typed commands into the
// player's keys, touches and taps, and prints after each command what a player would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
	/// <summary>
	/// Each entry is a script class and a method, joined by a dot: Command runs only these exact
	/// lines, finds the scene's object of that class and calls the method by name, as a tap on the
	/// button would.
	/// </summary>
	static readonly string[] Buttons = { "Sceneschange.Gamestart", "Sceneschange.GameLevelStar", "Sceneschange.GameBegin",
		"Sceneschange.Gamequit", "Sceneschange.BuYongLe", "GamePasue.GamePause", "GamePasue.GameContinue", "bollMove.nothanks",
		"PayAD.GameRelife", "PayAD.GiftBuyfirst", "PayAD.GiftBuysecond", "bollMatrielChange.BollMatrialChangeOn",
		"bollMatrielChange.BollMatrialChangeOn2", "bollMatrielChange.BollMatrialChangeOff", "bollMatrielChange.GiftBuyfirst",
		"bollMatrielChange.GiftSecondBuySecond", "bollMatrielChange.GiftQuit" };

	static void Main() {
		Scenes.Register();
		Engine.Load("splash");
		Engine.Frame();
		Console.WriteLine(Screen());
		string line;
		// The loop ends when the game quits or the input runs out, since ReadLine gives null at
		// its end.
		while (!Engine.quitting && (line = Console.ReadLine()) != null) {
			Command(line.Trim());
			Console.WriteLine(Engine.quitting ? "the game has closed" : Screen());
		}
	}

	// A scene loaded by the last frame runs its first frame too, so that it is on screen before the next command.
	static void Frames(int count) {
		for (int i = 0; i < count && !Engine.quitting; i++) {
			// For example, with count 1, a frame that loads a scene raises count to 2, so one more
			// frame runs; if that frame loads again, the count grows once more.
			if (Engine.Frame() && i == count - 1) count++;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any system locale; text that is not a
	/// number throws FormatException, which Command turns into "unknown command".
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	public static void Command(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			if (w.Length == 2 && w[0] == "wait") {
				// Seconds become whole frames of Engine.Step each: "wait 1" runs 1 / 0.02 = 50
				// frames, and rounding keeps float error from dropping a frame.
				Frames((int)Math.Round(Number(w[1]) / Engine.Step));
			} else if (w.Length == 3 && w[0] == "turn") {
				// The axis is held at the clamped value for every frame of the command, and the
				// frame count is cut to a whole number.
				Input.horizontal = Math.Clamp(Number(w[1]), -1, 1);
				Frames((int)Number(w[2]));
			} else if (w.Length == 3 && w[0] == "drag") {
				// The same single moved touch, shifted sideways by the given amount, is seen on
				// every frame of the command.
				Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(Number(w[1]), 0) } };
				Frames((int)Number(w[2]));
			} else if (line == "escape") {
				Input.escape = true;
				Frames(1);
			} else if (w.Length == 2 && w[0] == "toggle") {
				Toggle(int.Parse(w[1]));
			} else if (Buttons.Contains(line)) {
				string[] p = line.Split('.');
				Object target = Object.FindObjectOfType(Type.GetType(p[0]));
				// A button whose script is not in the current scene is reported rather than
				// called.
				if (target == null) {
					Console.WriteLine("there is no " + p[0] + " in this scene");
				} else {
					Engine.Call(target, p[1]);
					Frames(1);
				}
			} else {
				Console.WriteLine("unknown command: " + line);
			}
		} catch (Exception e) when (e is FormatException || e is OverflowException) {
			Console.WriteLine("unknown command: " + line);
		} finally {
			// Input is cleared after every command, even a failed one, so a turn, drag or escape
			// lasts only for that command's frames.
			Input.horizontal = 0;
			Input.escape = false;
			Input.touches = new Touch[0];
		}
	}

	// A tap on an enabled skin toggle turns it on and the others off, then runs BollChoose, as the toggle group and
	// its event would.
	static void Toggle(int k) {
		bollMatrielChange shop = Object.FindObjectOfType<bollMatrielChange>();
		// Out-of-range indexes and a scene without the shop are reported before bollImage is read.
		if (shop == null || k < 0 || k >= shop.bollImage.Length) {
			Console.WriteLine("there is no skin toggle " + k);
		} else if (!shop.bollImage[k].GetComponent<Toggle>().enabled) {
			Console.WriteLine("skin " + k + " is locked");
		} else {
			// Exactly one toggle ends up on: the one at index k.
			foreach (GameObject o in shop.bollImage) o.GetComponent<Toggle>().isOn = o == shop.bollImage[k];
			shop.BollChoose();
			Frames(1);
		}
	}

	public static string Screen() {
		string s = "[" + Engine.scene + (Time.timeScale == 0 ? ", time stopped" : "") + "]";
		// Outside the main scene only the scene name is shown.
		if (Engine.scene != "main") return s;
		s += "\npanels: " + string.Join(", ", Scenes.Panels.Where(p => GameObject.Find(p) != null));
		// A text moved off screen, as the level banner waits, is not seen.
		s += "\ntexts: " + string.Join(", ", Object.FindObjectsOfType<Text>().Where(t => Math.Abs(t.transform.position.x) < 900)
			.Select(t => t.name + " \"" + t.text + "\"").Concat(Object.FindObjectsOfType<TextMesh>().Select(t => "\"" + t.text + "\" over the ball")));
		s += "\nsliders: " + string.Join(", ", Object.FindObjectsOfType<Slider>().Select(t => t.name + " " + t.value.ToString("0.00")));
		bollMove b = Object.FindObjectOfType<bollMove>();
		s += "\nball: height " + b.boll.transform.position.y.ToString("0.00") + ", score " + b.score + ", bounces " + b.bollAudio.plays
			+ ", sound volume " + b.bollAudio.volume + ", skin " + string.Join(" ", b.boll.GetComponentsInChildren<Transform>().Where(t => t.tag == "boll").Select(t => t.name))
			+ " coloured " + GameObject.Find("tuowei").GetComponent<ParticleSystem>().main.startColor + "; tower speed " + b.laycreat.anglarSpeed;
		s += "\n" + Ring(b.boll.transform.position);
		bollMatrielChange shop = Object.FindObjectOfType<bollMatrielChange>();
		// In the skin list, "-" marks a locked toggle and brackets mark the selected one.
		if (shop.bollChange.activeInHierarchy) {
			s += "\nskins: " + string.Join(" ", shop.bollImage.Select((o, i) => !o.GetComponent<Toggle>().enabled ? "-" : o.GetComponent<Toggle>().isOn ? "[" + i + "]" : i + ""));
		}
		TextEffect tip = Object.FindObjectOfType<TextEffect>();
		libaoEffect libao = Object.FindObjectOfType<libaoEffect>();
		if (tip != null) s += "\ntip size " + tip.text.sizeDelta.x.ToString("0");
		if (libao != null) s += ", gift icon at " + libao.libao.localEulerAngles.z.ToString("0") + "°";
		return s;
	}

	// The tiles of the next layer below the ball, the one under the ball first; turning by +45° brings the next.
	static string Ring(Vector3 ball) {
		GameObject layer = GameObject.FindGameObjectsWithTag("lay").Where(o => o.transform.position.y < ball.y)
			.OrderByDescending(o => o.transform.position.y).FirstOrDefault();
		if (layer == null) return "below: no layer";
		// Eight slots of 45° each go round the layer; slots that no enabled tile fills stay "gap".
		string[] slots = Enumerable.Repeat("gap", 8).ToArray();
		double off = 0;
		foreach (Transform t in layer.transform) {
			if (!t.GetComponent<Collider>().enabled) continue;
			// The angle from the ball to the tile is taken round the vertical axis, in degrees.
			double d = (Math.Atan2(t.position.z, t.position.x) - Math.Atan2(ball.z, ball.x)) * 180 / Math.PI;
			// This folds the angle into the range from -22.5 up to 337.5: -30 becomes 330, giving
			// k = round(7.33) = 7 and an offset of 330 - 315 = 15.
			d = ((d + 22.5) % 360 + 360) % 360 - 22.5;
			int k = (int)Math.Round(d / 45) % 8;
			off = d - 45 * k;
			// Dropping " (Instance)" makes a renderer's own copy read the same as the shared
			// material.
			slots[k] = t.tag == "cube3" ? "finish" : t.GetComponent<MeshRenderer>().sharedMaterial.name.Replace(" (Instance)", "");
		}
		return "below: " + string.Join(" ", slots) + " (the first is " + ((int)Math.Round(off)) + "° off the ball)";
	}
}
