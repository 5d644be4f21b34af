/*
 * Drives the bouncing ball. Each block hit relaunches it upward. When the ball falls more than one
 * layer height below the gaizi marker, CubeFly knocks off every layer above it, gaizi steps down
 * by laycreat.heigh, and the camera eases after it at a fixed offset. Collisions also add combo
 * score from gaizi's child count, clear nearby blocks on large combos and, on a red block, freeze
 * play and open the revive panel. The skin saved in PlayerPrefs "bollNum" picks the ball prefab
 * and the effect colours.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class bollMove : MonoBehaviour {

	public GameObject boll;
	public GameObject gaizi;
	public Transform camera;
	public laycreat laycreat;
	private float bollHeight;
	private float gaiziHeight;
	private Transform bollTrans;
	private Transform gaiziTrans;
	/// <summary>
	/// Camera-to-gaizi offset captured in Start. The camera target is always gaizi plus this
	/// offset, so the view keeps its framing as gaizi steps down.
	/// </summary>
	private Vector3 offset;
    private Vector3 cameraPosition = new Vector3(0f, 0f, 0f);
    private Vector3 cameraTarget = new Vector3(6f, 6f, 6f);
	/// <summary>
	/// Set on each layer drop and cleared only when the camera lands exactly on its target.
	/// </summary>
	private bool move;
	private bool canAdd=true;
	/// <summary>
	/// True until the first red hit, so the failure setup runs once; GameRelife sets it back to
	/// true.
	/// </summary>
	private bool failer=true;
	/// <summary>
	/// Per-layer flag in CubeFly that blocks scoring a layer whose blocks are already green.
	/// </summary>
	private bool scorecanadd=true;
	/// <summary>
	/// Seconds since the last bounce; bounces need at least 0.2 s.
	/// </summary>
	private float timer;
	public int score;
	public Text scoretext;
	public AudioSource bollAudio;
	public GameObject gameover;
	//游戏失败复活界面
	public GameObject relifefather;
	public GameObject zhuzi;
	/// <summary>
	/// Seconds since the last red hit; drives the revive countdown.
	/// </summary>
	private float relifetime;
	private float relifetime2;
	private bool relifecanuse;
	private float particlesystemtime;
	//水滴特效预制体
	public GameObject[] shuiziArray;
	//接触方块时的爆炸特效
	public GameObject baozha;
	//连击提示预制体
	public GameObject addone;
	//统计球接到的方块数，大于等于4即为消除
	private int addnum;
	//连击时间
	private float addtime;
	/// <summary>
	/// Resources prefab names, one per skin. This array and effectColor both hold 20 entries and
	/// are indexed by the saved bollNum.
	/// </summary>
	private string[] bollprefabname={"红球","黄球","蓝球","绿球","绿网球","台球6号","足球","台球8号","台球9号","棒球","黄色篮球",
		"紫色篮球","紫网球","高尔夫","橄榄球","红荧光球","绿荧光球","仙人掌","西瓜","岩浆"};
	private Color[] effectColor ={new Color(179/255f,67/255f,106/255f),new Color(196/255f,166/255f,72/255f),new Color(45/255f,194/255f,203/255f),
		new Color(28/255f,156/255f,49/255f),new Color(93/255f,168/255f,68/255f),new Color(62/255f,153/255f,78/255f),new Color(0.65f,0.65f,0.65f),
		new Color(49/255f,48/255f,48/255f),new Color(147/255f,124/255f,23/255f),new Color(163/255f,162/255f,155/255f),new Color(166/255f,119/255f,71/255f),
		new Color(123/255f,87/255f,133/255f),new Color(146/255f,51/255f,149/255f),new Color(162/255f,161/255f,159/255f),new Color(126/255f,95/255f,55/255f),
		new Color(195/255f,104/255f,62/255f),new Color(60/255f,154/255f,20/255f),new Color(79/255f,109/255f,58/255f),new Color(15/255f,63/255f,39/255f),
		new Color(138/255f,85/255f,29/255f)};
	//设置天空盒
	public Material skybox;
	public float zhuzirotationy=1f;
	public GameObject maxscore1;
	public GameObject score2;
	public GameObject score3;
	//统计下落格子数
	public int xialuonum;
	public GameObject relife;
	void Start () {
		bollTrans = boll.GetComponent<Transform>();
		gaiziTrans = gaizi.GetComponent<Transform>();
        gaiziTrans.position = new Vector3(0.8f, - 0.11f- this.laycreat.heigh, -0.9f);
        // The ball starts 0.17 below gaizi; Update compares this gap with the layer height to
        // detect a drop.
        bollTrans.position = new Vector3(0.8f,-0.28f- this.laycreat.heigh , -0.9f);
		// Captured after gaizi is placed, so the offset is measured from its starting position.
		offset = camera.transform.position - gaiziTrans.position;
		BollChildrenprefabChange ();
		xialuonum=1;
	}
	

	void Update () {
		scoretext.text = score+"";
		bollHeight = bollTrans.position.y;
		gaiziHeight = gaiziTrans.position.y;
		// With |heigh| at 1.5, gaizi at 0 and the ball at -1.6, the gap is 1.6 > 1.5, so one layer
		// drop fires.
		if (gaiziHeight-bollHeight > Mathf.Abs(this.laycreat.heigh)) {
			//显示特效
			CubeFly ();
			gaiziTrans.position += new Vector3 (0, this.laycreat.heigh, 0);
			cameraPosition = camera.transform.position;
			move = true;
			//生成连击提示
			GameObject effectgood=Instantiate (addone,boll.transform.position,addone.transform.rotation);
			// Shows gaizi's current child count, which includes combo texts still alive from
			// earlier drops.
			effectgood.GetComponent<TextMesh> ().text = "+"+gaizi.transform.childCount;
			// Parented to gaizi, so the text moves with it and counts toward gaizi's childCount
			// until it is destroyed after 0.8 s.
			effectgood.transform.parent=gaizi.transform;
			Destroy (effectgood,0.8f);
		}
		cameraTarget = gaiziTrans.position + offset;
		if (move) {
			camera.transform.position = Vector3.Lerp (camera.transform.position, cameraTarget, Time.deltaTime*4f);
			cameraPosition = camera.transform.position;
			// Lerp only approaches cameraTarget, so this exact match may not happen; the next layer drop
			// simply retargets.
			if (camera.transform.position == cameraTarget) {
				move=false;
			}
		}
		timer = timer + Time.deltaTime;
		relifetime=relifetime+Time.deltaTime;
		addtime = addtime + Time.deltaTime;
		if(relifecanuse){
			// The countdown runs from 1 at the red hit to 0.5 after 7.5 s and to 0 after 15 s.
			relifetime2=1.0f-relifetime/15f;
			relifefather.GetComponent<Slider>().value=relifetime2;
		}
		
	}
	void OnCollisionEnter(Collision coll){
		
		if(	coll.gameObject.tag == "cube"||coll.gameObject.tag == "cube3" ||coll.gameObject.tag == "cube4") {
			//改变小球生成水滴特效的位置
			Vector3 newboll=new Vector3(boll.transform.position.x,coll.gameObject.transform.position.y+0.35f,boll.transform.position.z);
			//生成水滴随机色彩
			int shuiziint=UnityEngine.Random.Range(0,3);
			// canAdd is set true just before the test, so in effect only the 0.2 s timer limits
			// bounces.
			canAdd = true;
			if(canAdd==true&&timer>=0.2f){
				// Upward speed is set outright rather than added, so each bounce starts at the
				// same speed whatever the landing speed.
				boll.GetComponent<Rigidbody>().velocity=new Vector3 (0,13,0);
				canAdd=false;
				timer=0;
				bollAudio.Play();
				//根据可见柱子旋转角度生成水滴
				Quaternion q1=zhuzi.transform.rotation;
				// Compares the raw quaternion y component with the last stored one, so a drip is
				// left only after the pillar's rotation has changed.
				if(q1.y!=zhuzirotationy){
					GameObject shuipingief=Instantiate(shuiziArray[shuiziint],newboll,Quaternion.identity);
					// Parented to the block, so the drip moves and falls with it.
					shuipingief.transform.parent=coll.gameObject.transform;
					zhuzirotationy=zhuzi.transform.rotation.y;
				}
				baozha.GetComponent<ParticleSystem>().Play();
			}
		}
		// A child count of 4 adds 2 to the score, and because it is above 3 it also clears the
		// block's layer, at most once per second.
		addnum=gaizi.transform.childCount;
		if (addnum>2){
			score=score+addnum-2;
		}
		//连击数大于三时，球接到方块后附近方块消失
		if (addnum>3&&addtime>1f){
			CubeDesTroy(coll.gameObject);
			addtime=0f;
		}

		//检测接到方块为红色时游戏失败，显示复活界面
		if(coll.gameObject.GetComponent<MeshRenderer>().material.name=="red (Instance)"||coll.gameObject.GetComponent<MeshRenderer>().material.name=="red"){

			relifetime=0f;
			
			if(failer){
				relifecanuse=true;
				relifefather.SetActive(true);
				// Sets every constraint bit except FreezePositionY, which locks X, Z and all
				// rotation while leaving the ball free to fall.
				boll.GetComponent<Rigidbody>().constraints=~RigidbodyConstraints.FreezePositionY;
				laycreat.anglarSpeed=0;
				MaxScore();
				bollAudio.volume=0.2f;
				scoretext.gameObject.SetActive(false);
				failer=false;
				// Repainting the block yellow means a later hit on it no longer matches the red
				// name check.
				coll.gameObject.GetComponent<MeshRenderer>().material=Resources.Load<Material>("yellow");
				if(coll.transform.tag=="cube2"){
					coll.gameObject.GetComponent<Collider>().enabled=false;
				}

			}
		}
		
	}
	//方块下降效果
	public void CubeFly(){
		// Destroyed layers compare equal to null under Unity's overloaded ==, so they are skipped.
		foreach (GameObject child in laycreat.layfatherList)
		{
			if(child.gameObject!=null){
				if(child.transform.position.y>bollTrans.position.y){
					foreach (Transform child1 in child.transform)
					{
						// A green block means this layer was already knocked off, so it must not
						// score again.
						if(child1.gameObject.GetComponent<MeshRenderer>().material.name=="green (Instance)"){
							scorecanadd=false;
						}
						child1.gameObject.GetComponent<Collider>().enabled=false;
						child1.gameObject.GetComponent<MeshRenderer>().material =Resources.Load<Material>("green");
						if(!child1.gameObject.GetComponent<Rigidbody>()){
							child1.gameObject.AddComponent<Rigidbody>();
						}
						child1.gameObject.GetComponent<Rigidbody>().velocity=child1.up*6.0f;
						// The whole layer root is removed 2 s later, which gives its blocks time
						// to fly off.
						Destroy (child.gameObject,2f);
					}
					//不重复计分
					if(scorecanadd==true){
                        score++;
						xialuonum++;
					}
					scorecanadd=true;
				}
			}
		}
	}
	private void RigidbodyAdd(){
		canAdd = true;
	}
	public void MaxScore(){
		// score2 and score3 show this round's score, and maxscore1 shows the higher of it and the
		// stored best.
		if(!PlayerPrefs.HasKey ("maxscore")){
			PlayerPrefs.SetInt("maxscore",score);
			maxscore1.GetComponent<Text>().text=score+"";
			score2.GetComponent<Text>().text=score+"";
			score3.GetComponent<Text>().text=score+"";
		}else if(PlayerPrefs.HasKey("maxscore")) {
			int scoreold = PlayerPrefs.GetInt ("maxscore");
			if (score > scoreold) {
				PlayerPrefs.SetInt ("maxscore", score);
				maxscore1.GetComponent<Text> ().text = score + "";
				score2.GetComponent<Text> ().text = score + "";
				score3.GetComponent<Text> ().text = score + "";
			}else{
				maxscore1.GetComponent<Text>().text=scoreold+"";
				score2.GetComponent<Text>().text=score+"";
				score3.GetComponent<Text>().text=score+"";
			}
		}
	}
	//改变球的材质
	public void BollChildrenprefabChange(){
		// A missing key reads as 0, the same default the shop writes.
		int currentbollnum = PlayerPrefs.GetInt("bollNum");
		GameObject childprefab = Resources.Load(bollprefabname[currentbollnum]) as GameObject;
		GameObject bollChildren = Instantiate(childprefab);
		bollChildren.transform.parent = boll.transform;
		bollChildren.transform.localPosition = new Vector3(0f,0f,0f);
		// The prefab's own scale is multiplied by the ball's x scale, so the skin matches the
		// ball's size.
		bollChildren.transform.localScale *= boll.transform.localScale.x;
		var TuoweiParticleSystemColor = GameObject.Find ("tuowei").GetComponent<ParticleSystem>().main;
		TuoweiParticleSystemColor.startColor = effectColor[currentbollnum];
		var BaozhaParticleSystemColor = GameObject.Find ("baozha").GetComponent<ParticleSystem>().main;
		BaozhaParticleSystemColor.startColor = effectColor[currentbollnum];
		foreach (GameObject shuiziobj in shuiziArray)
		{
			
			// Sets the colour on the shared material, so every drip that uses it takes the skin
			// colour.
			shuiziobj.GetComponent<MeshRenderer>().sharedMaterial.SetColor ("_Color", effectColor[currentbollnum]);
		}
		skybox.SetColor ("_Tint", effectColor[currentbollnum]);

	}
	//点击不要复活按钮，结束当局游戏
	public void nothanks(){
		relifefather.SetActive(false);
		gameover.SetActive(true);
		
	}
	//点击重开按钮，重新开启游戏
	public void GameRelife(){
		Debug.Log ("游戏重开");
		relifefather.SetActive(false);
		scoretext.gameObject.SetActive(true);
		// Restores the spin zeroed on the red hit.
		laycreat.anglarSpeed=20;
		gameover.SetActive(false);
		bollAudio.volume=1.0f;
		failer=true;
	}
	//连击时消除附近格子
	public void CubeDesTroy(GameObject gameObject){
		// GetComponentsInChildren includes the parent itself, so the loop also schedules the whole
		// layer for destruction after 2 s.
		Transform[] children = gameObject.transform.parent.gameObject.GetComponentsInChildren<Transform> ();
		foreach(Transform child in children)
		{
			if(child.gameObject.tag=="cube"||child.gameObject.tag=="cube3"){
				child.GetComponent<MeshRenderer>().material=Resources.Load<Material>("green");
				child.GetComponent<Collider>().enabled=false;
				if(!child.gameObject.GetComponent<Rigidbody>()){
					child.gameObject.AddComponent<Rigidbody>();
				}
				child.gameObject.GetComponent<Rigidbody>().velocity=child.up*5.0f;	
			}
			Destroy (child.gameObject, 2f);
		}
	}
}
