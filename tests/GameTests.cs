// What the game does, each part run from the start as the program joins the scenes, the scripts and the engine
// stand-in, then the rules that they rest on. The engine's state is static, so the tests run one at a time.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The helpers at the top set up and steer a run. Each test after them checks one behaviour through
/// GameObject.Find, the scripts' public fields and the text of Program.Screen.
/// </summary>
public class GameTests {
	/// <summary>
	/// Resets the static state that outlives a test: saved settings, the time scale and the quit
	/// flag. Scenes are registered before loading, since Engine.Load looks the name up among the
	/// registered builders. The single Frame then runs Start on every active script.
	/// </summary>
	static void Start(string scene = "main") {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Engine.quitting = false;
		Scenes.Register();
		Engine.Load(scene);
		Engine.Frame();
	}

	/// <summary>
	/// Formats the seconds with the invariant culture, so 0.2 is written with a dot whatever the
	/// machine's locale.
	/// </summary>
	static void Run(float seconds) { Program.Command("wait " + seconds.ToString(CultureInfo.InvariantCulture)); }
	static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	static bollMove Ball { get { return Find<bollMove>(); } }
	static GameObject On(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Finds the highest "lay" object whose world y is under the ball's; First throws if no layer
	/// is below it.
	/// </summary>
	static GameObject LayerBelow() {
		return GameObject.FindGameObjectsWithTag("lay").Where(o => o.transform.position.y < Ball.boll.transform.position.y)
			.OrderByDescending(o => o.transform.position.y).First();
	}

	static Transform[] Tiles(GameObject layer) { return layer.transform.Cast<Transform>().ToArray(); }
	/// <summary>
	/// Reads sharedMaterial, because reading material would make a copy named "... (Instance)".
	/// </summary>
	static string Material(Transform tile) { return tile.GetComponent<MeshRenderer>().sharedMaterial.name; }

	// Turns the tower by the axis until the first slot of that kind in the ring shown below the ball is under it.
	static void TurnTo(string slot) {
		Match m = Regex.Match(Program.Screen(), @"below: (.*) \(the first is (-?\d+)");
		// The slot's index in the space-separated ring, times 45 degrees, is added to the offset
		// of the first slot.
		double degrees = 45 * Array.IndexOf(m.Groups[1].Value.Split(' '), slot) + int.Parse(m.Groups[2].Value);
		// The turn is split into frames of under 22 degrees, which is what one unit of axis turns
		// in a frame. For example, 100 degrees makes 5 frames of 100/22/5, about 0.91 each.
		int frames = (int)(Math.Abs(degrees) / 22) + 1;
		Program.Command("turn " + (degrees / 22 / frames).ToString(CultureInfo.InvariantCulture) + " " + frames);
	}

	// Starts a run and lets the ball land on a red tile of the first layer.
	static void FailOnRed() {
		Start();
		Program.Command("Sceneschange.Gamestart");
		TurnTo("tile");
		// Assigning material goes through sharedMaterial in this engine, so each tile keeps the
		// loaded asset and its name "red".
		foreach (Transform tile in Tiles(LayerBelow())) tile.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");
		Run(1.5f);
	}

	[Fact]
	public void SplashLoadsMainAfterThreeSeconds() {
		Start("splash");
		Run(2.9f);
		Assert.Equal("splash", Engine.scene);
		Run(0.2f);
		Assert.Equal("main", Engine.scene);
		Assert.NotNull(On("BeginUI"));
	}

	[Fact]
	public void GamestartLetsTheTowerTurnAndShowsTheRun() {
		Start();
		// Before Gamestart, a turn leaves the tower's rotation unchanged and the ball's audio
		// stays at 0.2.
		Quaternion still = On("zhuzi").transform.rotation;
		Program.Command("turn 1 5");
		Assert.Equal(still.y, On("zhuzi").transform.rotation.y);
		Assert.Equal(0.2f, Ball.bollAudio.volume);
		Assert.Null(On("score"));
		Program.Command("Sceneschange.Gamestart");
		Assert.Null(On("BeginUI"));
		Assert.NotNull(On("jiaoxue"));
		Assert.NotNull(On("scoretext"));
		Assert.Equal(1f, Ball.bollAudio.volume);
	}

	[Fact]
	public void TurningByAxisOrDragTurnsTheTowerAndHidesTheTutorial() {
		Start();
		Program.Command("Sceneschange.Gamestart");
		Transform zhuzi = On("zhuzi").transform;
		Program.Command("drag 10 3");
		Assert.Null(On("jiaoxue"));
		// 0.4 degrees a pixel: 12 degrees.
		Assert.Equal(-Math.Sin(6 * Math.PI / 180), zhuzi.rotation.y, 3);
		// A rotation of θ about y has y = sin(θ/2). After the drag's -12 degrees, an axis of 0.5
		// for two frames adds 22, leaving 10 degrees, hence sin 5°.
		Program.Command("turn 0.5 2");
		Assert.Equal(Math.Sin(5 * Math.PI / 180), zhuzi.rotation.y, 3);
	}

	[Fact]
	public void EndlessTowerIsBuiltAndRefilledInBatches() {
		Start();
		// Freezing the ball's height keeps it from landing, so only the layers destroyed below
		// cause refills.
		Ball.boll.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
		laycreat tower = Find<laycreat>();
		// The run starts with 19 layers. The first 5 have seven "tile" tiles; the rest have one
		// red and five "tile" tiles, leaving two empty slots.
		Assert.Equal(19, tower.layfatherList.Count);
		Assert.All(tower.layfatherList.Take(5), o => Assert.Equal(7, Tiles(o).Count(t => Material(t) == "tile")));
		Assert.All(tower.layfatherList.Skip(5), o => Assert.Equal(new[] { "red", "tile", "tile", "tile", "tile", "tile" }, Tiles(o).Select(Material).OrderBy(n => n)));
		for (int batch = 0; batch < 5; batch++) {
			foreach (GameObject o in tower.layfatherList.Take(10).ToArray()) Object.Destroy(o);
			Run(0.2f);
			GameObject last = tower.layfatherList.Last();
			// Each batch of ten destroyed layers adds ten at the bottom. The last layer is at 29 ×
			// -3 = -87 after batch 0, and at 69 × -3 = -207 after batch 4.
			Assert.Equal((29 + 10 * batch) * Scenes.Heigh, last.transform.position.y, 3);
			// Harder after four batches: layers with a yellow tile and fewer gaps.
			Assert.Equal(batch < 4 ? "layfather(Clone)" : "layfather2(Clone)", last.name);
		}
		// Two neighbours and the newest layer gone in one frame leave no empty entry behind.
		Object.Destroy(tower.layfatherList[0]); Object.Destroy(tower.layfatherList[1]); Object.Destroy(tower.layfatherList.Last());
		// 0.04 s is two frames at 0.02 s, enough for the list to drop the three destroyed entries.
		Run(0.04f);
		Assert.All(tower.layfatherList, o => Assert.True(o != null));
	}

	[Fact]
	public void BallBouncesAndFallsThroughAGap() {
		Start();
		Program.Command("Sceneschange.Gamestart");
		TurnTo("tile");
		// Within 1.2 s, the first landing plays the bounce sound and the baozha burst exactly
		// once.
		Run(1.2f);
		Assert.Equal(1, Ball.bollAudio.plays);
		Assert.Equal(1, Ball.baozha.GetComponent<ParticleSystem>().plays);
		GameObject first = LayerBelow();
		float cap = Ball.gaizi.transform.position.y;
		TurnTo("gap");
		Run(2.5f);
		Assert.True(Ball.score >= 1);
		Assert.All(Tiles(first), t => Assert.Equal("green", Material(t)));
		Assert.All(Tiles(first), t => Assert.False(t.GetComponent<Collider>().enabled));
		// The cap has gone down by at least one layer spacing of 3, with 0.01 of slack.
		Assert.True(Ball.gaizi.transform.position.y <= cap + Scenes.Heigh + 0.01f);
		Assert.Contains("\"+", Program.Screen());
		// Two more seconds and the passed layer is destroyed, so it compares equal to null.
		Run(2f);
		Assert.True(first == null);
	}

	[Fact]
	public void RedTileOpensTheRevivePanelAndSavesTheBest() {
		FailOnRed();
		Assert.NotNull(On("relifefather"));
		Assert.Null(On("scoretext"));
		Assert.Equal(0, Find<laycreat>().anglarSpeed);
		Assert.True(PlayerPrefs.HasKey("maxscore"));
		Assert.Equal(Ball.score + "", On("maxscore1").GetComponent<Text>().text);
		Assert.Contains(Tiles(LayerBelow()), t => Material(t) == "yellow");
		float slider = On("relifefather").GetComponent<Slider>().value;
		// Over 7.5 s the revive slider drops by 0.5, checked to one decimal place.
		Run(7.5f);
		Assert.Equal(slider - 0.5f, On("relifefather").GetComponent<Slider>().value, 1);
	}

	[Fact]
	public void AfterAFailOnlyAPaidReviveResumesTheRun() {
		FailOnRed();
		Program.Command("bollMove.nothanks");
		Assert.Null(On("relifefather"));
		Assert.NotNull(On("gameover"));
		Program.Command("PayAD.GameRelife");
		Assert.NotNull(On("gameover"));
		Assert.Equal(0, Find<laycreat>().anglarSpeed);
		Find<PayAD>().buyballsuccess("fh");
		Assert.Null(On("gameover"));
		Assert.NotNull(On("scoretext"));
		Assert.Equal(20, Find<laycreat>().anglarSpeed);
		Assert.Equal(1f, Ball.bollAudio.volume);
	}

	[Fact]
	public void PauseStopsTimeAndTheBackKeyPausesOrExits() {
		Start();
		// On the start screen, the back key quits.
		Program.Command("escape");
		Assert.True(Engine.quitting);
		Start();
		Program.Command("Sceneschange.Gamestart");
		Program.Command("GamePasue.GamePause");
		float height = Ball.boll.transform.position.y;
		// The ball must keep its exact height for a second: with a zero delta time, Frame skips
		// the physics step.
		Run(1);
		Assert.Equal(height, Ball.boll.transform.position.y);
		Assert.NotNull(On("pause"));
		Program.Command("GamePasue.GameContinue");
		Assert.Null(On("pause"));
		Assert.NotEqual(height, Ball.boll.transform.position.y);
		Program.Command("escape");
		Assert.NotNull(On("pause"));
		Assert.False(Engine.quitting);
	}

	[Fact]
	public void GameBeginRestartsGamequitEndsAndBuYongLeClosesTheDialog() {
		Start();
		Program.Command("Sceneschange.Gamestart");
		Program.Command("escape");
		Program.Command("Sceneschange.BuYongLe");
		Assert.Null(On("quit"));
		bollMove old = Ball;
		// GameBegin destroys the old ball script, which then compares equal to null, and brings
		// back the start screen.
		Program.Command("Sceneschange.GameBegin");
		Assert.True(old == null);
		Assert.NotNull(On("BeginUI"));
		Program.Command("Sceneschange.Gamequit");
		Assert.True(Engine.quitting);
	}

	[Fact]
	public void LevelModeBuildsLevelsAndShowsTheNextBanner() {
		Start();
		GameObject endless = Find<laycreat>().layfatherList[0];
		Program.Command("Sceneschange.GameLevelStar");
		Assert.True(endless == null);
		// Level 1 builds 20 layers and sets the slider to 1/19. Destroying all but the finish
		// layers then leads to 30 layers and a next-level text of 3.
		Assert.Equal(20, GameObject.FindGameObjectsWithTag("lay").Length);
		Assert.Equal("1", On("levelfirsttext").GetComponent<Text>().text);
		Assert.Equal("2", On("levelsecondtext").GetComponent<Text>().text);
		Assert.Equal(1f / 19, On("levelslider").GetComponent<Slider>().value, 3);
		foreach (GameObject o in GameObject.FindGameObjectsWithTag("lay").Where(o => o.name != "layfather3(Clone)")) Object.Destroy(o);
		Run(0.5f);
		Assert.Equal(30, GameObject.FindGameObjectsWithTag("lay").Length);
		Assert.Equal("3", On("levelsecondtext").GetComponent<Text>().text);
		Assert.Contains("levelstext \"第2关\"", Program.Screen());
		Run(3f);
		// Three seconds later, the banner is back at x = 1800.
		Assert.Equal(1800, On("levelstext").transform.position.x);
	}

	[Fact]
	public void ShopUnlocksSkinsByTheBestScore() {
		Start();
		PlayerPrefs.SetInt("maxscore", 45);
		Program.Command("bollMatrielChange.BollMatrialChangeOn2");
		// A best of 45 unlocks skins 0 to 2, which gives "3/20" and a bar width of 13.5, that is
		// 4.5 per skin.
		Assert.Contains("skins: [0] 1 2 - -", Program.Screen());
		Assert.Equal("3/20", On("collcttext").GetComponent<Text>().text);
		Assert.Equal(13.5f, On("collectnum").GetComponent<RectTransform>().sizeDelta.x, 3);
		Program.Command("bollMatrielChange.BollMatrialChangeOff");
		Assert.Null(On("bollChange"));
	}

	[Fact]
	public void ChoosingASkinSavesItAndRecolours() {
		Start();
		PlayerPrefs.SetInt("maxscore", 45);
		Program.Command("bollMatrielChange.BollMatrialChangeOn2");
		Program.Command("toggle 2");
		Assert.Equal(2, PlayerPrefs.GetInt("bollNum"));
		Assert.Equal(new[] { "蓝球(Clone)" }, GameObject.FindGameObjectsWithTag("boll").Select(o => o.name));
		// The colour (45, 194, 203) out of 255 must reach the trail, the burst, the skybox tint
		// and all three shuizi materials.
		Color blue = new Color(45 / 255f, 194 / 255f, 203 / 255f);
		Assert.Equal(blue, On("tuowei").GetComponent<ParticleSystem>().main.startColor);
		Assert.Equal(blue, On("baozha").GetComponent<ParticleSystem>().main.startColor);
		Assert.Equal(blue, Ball.skybox.GetColor("_Tint"));
		Assert.All(Ball.shuiziArray, o => Assert.Equal(blue, o.GetComponent<MeshRenderer>().sharedMaterial.GetColor("_Color")));
		// Skin 5 is still locked at a best of 45, so the saved choice stays 2.
		Program.Command("toggle 5");
		Assert.Equal(2, PlayerPrefs.GetInt("bollNum"));
	}

	[Fact]
	public void GiftPacksUnlockOnlyWhenPaid() {
		Start();
		Program.Command("bollMatrielChange.GiftBuyfirst");
		Assert.NotNull(On("firstbuy"));
		Program.Command("PayAD.GiftBuyfirst");
		Program.Command("bollMatrielChange.GiftQuit");
		Program.Command("bollMatrielChange.GiftSecondBuySecond");
		Assert.NotNull(On("secondbuy"));
		Program.Command("PayAD.GiftBuysecond");
		Program.Command("bollMatrielChange.GiftQuit");
		Assert.Null(On("giftbuy2"));
		Program.Command("bollMatrielChange.BollMatrialChangeOn2");
		Assert.Equal("1/20", On("collcttext").GetComponent<Text>().text);
		Find<PayAD>().buyballsuccess("szpf");
		Find<PayAD>().buyballsuccess("lzpf");
		Assert.Equal(1, PlayerPrefs.GetInt("giftbuyfirst"));
		Assert.Equal(1, PlayerPrefs.GetInt("giftbuysecond"));
		// Paid replies for both packs set their flags and unlock skins 13 to 19; with skin 0, that
		// makes 8 of 20.
		Program.Command("bollMatrielChange.BollMatrialChangeOn2");
		Assert.Contains("skins: [0] - - - - - - - - - - - - 13 14 15 16 17 18 19", Program.Screen());
		Assert.Equal("8/20", On("collcttext").GetComponent<Text>().text);
	}

	[Fact]
	public void EffectsPulseTheTipAndRockTheGiftIcon() {
		Start();
		float[] sizes = new float[250], angles = new float[250];
		for (int i = 0; i < 250; i++) {
			Engine.Frame();
			sizes[i] = Find<TextEffect>().text.sizeDelta.x;
			angles[i] = Find<libaoEffect>().libao.localEulerAngles.z;
		}
		// Over 250 frames, the tip's width swings between about 150 and 230. The gift icon's z
		// angle, read back in 0 to 360, swings between about 157 and 203.
		Assert.InRange(sizes.Min(), 149, 151);
		Assert.InRange(sizes.Max(), 229, 231);
		Assert.InRange(angles.Min(), 155, 160);
		Assert.InRange(angles.Max(), 200, 205);
	}

	[Fact]
	public void AGreenLayerScoresOnce() {
		Start();
		Program.Command("Sceneschange.Gamestart");
		// Two layer spacings down plus 0.5 puts the ball at y = -5.5 in its column. Calling
		// CubeFly twice brings xialuonum to 2 but the score only to 1.
		Ball.boll.transform.position = new Vector3(0.8f, 2 * Scenes.Heigh + 0.5f, -0.9f);
		Ball.CubeFly();
		Ball.CubeFly();
		Assert.Equal(1, Ball.score);
		Assert.Equal(2, Ball.xialuonum);
	}

	[Fact]
	public void TheFailPathRunsOnceUntilARevive() {
		FailOnRed();
		Program.Command("bollMove.nothanks");
		foreach (Transform tile in Tiles(LayerBelow())) tile.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");
		// After nothanks, three seconds on red tiles open no revive panel. After a paid revive, a
		// new fail opens it again.
		Run(3f);
		Assert.Null(On("relifefather"));
		Find<PayAD>().buyballsuccess("fh");
		Run(3f);
		Assert.NotNull(On("relifefather"));
	}

	[Fact]
	public void ComboPointsAndComboClears() {
		Start();
		Program.Command("Sceneschange.Gamestart");
		TurnTo("tile");
		Run(1.5f);
		Assert.Equal(0, Ball.score);
		// Three "+N" combo texts live under the cap beside its mesh when the ball lands again.
		for (int i = 0; i < 3; i++) new GameObject("+N", typeof(TextMesh)).transform.parent = Ball.gaizi.transform;
		GameObject first = LayerBelow();
		Run(2.5f);
		// From 0, the next pass gives 2 points with three combo texts under the cap.
		Assert.Equal(2, Ball.score);
		Assert.All(Tiles(first), t => Assert.False(t.GetComponent<Collider>().enabled));
	}

	[Fact]
	public void BestScoreThresholdsGiveTheShopLevel() {
		Start();
		bollMatrielChange shop = Find<bollMatrielChange>();
		// Pairs of best score and expected shop level: 10 gives 0, 39 gives 1, 45 gives 2, 150
		// gives 8 and 500 gives 12.
		foreach ((int best, int level) in new[] { (10, 0), (39, 1), (45, 2), (150, 8), (500, 12) }) {
			PlayerPrefs.SetInt("maxscore", best);
			shop.PifuShouJi();
			Assert.Equal(level, shop.level);
		}
	}

	[Fact]
	public void SkinRangesIncludeBothBounds() {
		Start();
		bollMatrielChange shop = Find<bollMatrielChange>();
		shop.BollImageCanChoose(13, 16);
		// Skin 0 stays choosable, and both bounds, 13 and 16, are enabled along with their images.
		Assert.Equal(new[] { 0, 13, 14, 15, 16 }, Enumerable.Range(0, 20).Where(i => shop.bollImage[i].GetComponent<Toggle>().enabled));
		Assert.All(shop.bollImage[13].GetComponentsInChildren<Image>(), i => Assert.True(i.enabled));
	}

	[Fact]
	public void LaterLevelsGrowByTenLayers() {
		Start();
		Program.Command("Sceneschange.GameLevelStar");
		wuxian levels = Find<wuxian>();
		// Each NextLevel plus one frame adds ten layers, except the fourth call, which goes from
		// 50 to 70.
		foreach (int count in new[] { 30, 40, 50, 70 }) {
			levels.NextLevel();
			Engine.Frame();
			Assert.Equal(count, GameObject.FindGameObjectsWithTag("lay").Length);
		}
	}
}
