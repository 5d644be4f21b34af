/*
 * Shows the ball-skin shop. It works out which skins are unlocked from the best score and the two
 * gift-purchase flags kept in PlayerPrefs. PifuShouJi greys out every toggle, re-enables the
 * unlocked index ranges, re-checks the saved skin and draws a collection bar out of 20. BollChoose
 * saves the toggled skin under "bollNum", destroys the current skin objects tagged "boll" and has
 * bollMove build the new one, which reads the same key.
 */
using UnityEngine;
using UnityEngine.UI;

public class bollMatrielChange : MonoBehaviour {
	public GameObject bollChange;

	public int level;
	public int bollchoosenum;
	public GameObject collectnum;
	public GameObject collcttext;
	public GameObject[] bollImage;
	public GameObject[] duihao;
	public AudioSource qiandaoMusic;
	public bollMove bollMove;
	public GameObject giftbutton1;
	public GameObject giftbutton2;
	public GameObject giftbuy;
	public GameObject giftbuy2;
	public GameObject firstbuy;
	public GameObject secondbuy;
	//计算礼包额外的球
	private int giftbuynum;
	private int giftbuynum2;
	/// <summary>
	/// Best-score thresholds for skins 0 to 12, in ascending order. With a best score of 45, the
	/// loop below meets 10, 20 and 40, so level ends at 2.
	/// </summary>
	private int[] scorelevel ={10,20,40,60,80,100,120,140,150,170,190,200,220};

	void Start () {
		PifuShouJi ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void PifuShouJi(){
		// Reset first so that calling this again from BollMatrialChangeOn2 does not add the gift
		// skins twice.
		giftbuynum2=0;
		if(PlayerPrefs.HasKey("maxscore")){
			int maxscore=PlayerPrefs.GetInt("maxscore");
			for(int i=0;i<scorelevel.Length;i++){
				if(maxscore>=scorelevel[i]){
					level=i;
				}
			
			}
		}
		else {
			level=0;
		}
		BollImageRenew ();
		// Unlocks skins 0 through level inclusive, so level 2 unlocks three skins.
		BollImageCanChoose (0, level);
		if(PlayerPrefs.HasKey("giftbuyfirst")){
			int giftbuy=PlayerPrefs.GetInt("giftbuyfirst");
			if(giftbuy==1){
				giftbuynum2=giftbuynum2+4;
				giftbutton1.SetActive(false);
				// The first gift unlocks skins 13 to 16, which is the 4 added above. The second
				// gift unlocks 17 to 19, which is 3.
				BollImageCanChoose(13,16);
			}
		}
		if(PlayerPrefs.HasKey("giftbuysecond")){
			int giftbuysecond =PlayerPrefs.GetInt("giftbuysecond");
			if(giftbuysecond==1){
				giftbuynum2=giftbuynum2+3;
				BollImageCanChoose(17,19);
				giftbutton2.SetActive(false);

			}
		}
		BollChooseNum ();
		
		// Unlocked count is level+1 score skins plus the gift skins. Level 2 with both gifts gives
		// 3+7=10, a rate of 0.5, a bar 45 wide.
		int collectnum2 = level+giftbuynum2+1;
		float collectrate=collectnum2/20f;
		RectTransform rt = collectnum.GetComponent<RectTransform> ();
		rt.sizeDelta=new Vector2(collectrate*90f,10f);
		collcttext.GetComponent<Text> ().text = ""+collectnum2+"/"+20;
		
		
	}
	//打开商城界面
	public void BollMatrialChangeOn(){

		bollChange.SetActive (true);

	}
	//取消商城界面
	public void BollMatrialChangeOff(){
		
		bollChange.SetActive (false);


	}
	public void BollMatrialChangeOn2(){
		PifuShouJi ();
		bollChange.SetActive (true);
		
		
	}
	//球的图片刷新
	public void BollImageRenew(){
		// Locks every toggle, hides its checkmark and greys its background; BollImageCanChoose
		// then restores only the unlocked ranges.
		for(int i=0;i<bollImage.Length;i++){
			bollImage[i].GetComponent<Toggle>().isOn=false;
			bollImage[i].GetComponent<Toggle>().enabled=false;
			Transform[] child = bollImage[i].GetComponentsInChildren<Transform>();
			foreach (Transform t1 in child)
			{
				
				if (t1.name == "Checkmark")
				{
					//选中对号变成透明
					t1.GetComponent<Image>().enabled=false;
				}
				if (t1.name == "Background")
				{
					//背景变为灰色
					t1.GetComponent<Image>().color=new Color(0.2f,0.2f,0.2f);
				}
				
			}
			
		}
	}
	public void BollChooseNum(){
		// On first run, 0 is stored so that bollMove.BollChildrenprefabChange reads the same
		// default skin.
		if(!PlayerPrefs.HasKey("bollNum")){
			bollchoosenum=0;
			PlayerPrefs.SetInt("bollNum",bollchoosenum);
		}
		else if(PlayerPrefs.HasKey("bollNum")){
			bollchoosenum=PlayerPrefs.GetInt("bollNum");
		}
		// The saved index must lie inside bollImage.
		bollImage[bollchoosenum].GetComponent<Toggle>().isOn=true;
	}
	//改变球的材质
	public void BollChoose(){
		// If several toggles are on, the highest index wins, and each match is saved at once.
		for(int i=0;i<bollImage.Length;i++){
			if(bollImage[i].GetComponent<Toggle>().isOn==true){
				bollchoosenum=i;
				PlayerPrefs.SetInt("bollNum",bollchoosenum);
			}
		}
		// Old skin objects are removed before bollMove instantiates the new child, so two skins
		// never stack on the ball.
		GameObject[] bollSkins = GameObject.FindGameObjectsWithTag("boll");
		foreach(GameObject bollSkin in bollSkins){
			Destroy(bollSkin);
		}
		bollMove.BollChildrenprefabChange ();

	}
	public void GiftBuyfirst(){
		giftbuy.SetActive (true);
		firstbuy.SetActive (true);
	}
	public void GiftFirstBuyConfirm(){
		PlayerPrefs.SetInt ("giftbuyfirst",1);
		giftbutton1.SetActive (false);
		giftbuy.SetActive (false);
		// Unlocked count is level+1 plus the four gift skins 13 to 16.
		int collectnum2 = level+5;
		collcttext.GetComponent<Text> ().text = ""+collectnum2+"/"+20;
		float collectrate=collectnum2/20f;
		RectTransform rt = collectnum.GetComponent<RectTransform> ();
		rt.sizeDelta=new Vector2(collectrate*90f,10f);
		BollImageCanChoose (13, 16);
		qiandaoMusic.Play();
	}
	public void GiftSecondBuySecond(){
		giftbuy2.SetActive (true);
		secondbuy.SetActive (true);
	}
	public void GiftSecondConfirm(){
		
		PlayerPrefs.SetInt ("giftbuysecond",1);
		giftbutton2.SetActive (false);
		giftbuy2.SetActive (false);
		// Unlocked count is level+1 plus the three gift skins 17 to 19.
		int collectnum2 = level+4;
		collcttext.GetComponent<Text> ().text = ""+collectnum2+"/"+20;
		float collectrate=collectnum2/20f;
		RectTransform rt = collectnum.GetComponent<RectTransform> ();
		rt.sizeDelta=new Vector2(collectrate*90f,10f);
		BollImageCanChoose (17, 19);
		qiandaoMusic.Play();
	}
	public void GiftQuit(){
		giftbuy.SetActive (false);
		giftbuy2.SetActive (false);
		firstbuy.SetActive (false);
		secondbuy.SetActive (false);
		
	}
	//把小球图片运行
	public void BollImageCanChoose(int i,int k){
		// The range is inclusive at both ends, so (13,16) enables four toggles.
		for(int j=i;j<=k;j++){
			bollImage[j].GetComponent<Toggle>().enabled=true;
			Transform[] child = bollImage[j].GetComponentsInChildren<Transform>();
			foreach (Transform t1 in child)
			{
				
				if (t1.name == "Checkmark")
				{
					//选中对号变成可视
					t1.GetComponent<Image>().enabled=true;
				}
				if (t1.name == "Background")
				{
					//背景成为正常颜色
					t1.GetComponent<Image>().color=new Color(1,1,1);
				}
				
			}

		}
	}

}
