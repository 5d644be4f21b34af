/*
 * Runs a level-based mode on top of laycreat. Each level combines laycreat's opening layers, extra
 * layers from this class's prefabs and one layer from layfather3, all recorded in
 * laycreat.layfatherList. Update watches that list, and when one entry remains NextLevel destroys
 * every lay-tagged child of zhuzi. NextLevel then puts the ball and gaizi back at their start
 * positions, raises levels and builds the next level. The slider shows bollMove.xialuonum against
 * the level's size, and levelstext slides in and out as a banner after each level change.
 */
using System.Collections.Generic;
//随机整数的类;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
//引用随机(挑选)类的包;
public class wuxian : MonoBehaviour {
    public GameObject layfather;
    public GameObject layfather2;
    public GameObject layfather3;
    private int j;
    public float anglarSpeed;//旋转速度;
    public GameObject zhuzi;
    public float heigh;
    public List<GameObject> layfatherList = new List<GameObject>();//用来存储创造的层名字的List;
    public bollMove bollMove;
    private int laycreatnum;
    public GameObject jiaoxue;
    private int levels = 1;

    public laycreat laycreat;
    public Sceneschange sceneschange;
    public GameObject boll;
    public GameObject gaizi;
    private Vector3 bollfirstposition;
    private Vector3 gaizifirstposition;

    public GameObject levelUI;
    public Text levelfirsttext;
    public Text levelsecondtext;
    public Slider levelslider;
    public RectTransform levelstext;
    private float levelTime;
    private bool levelcanmove;
    private Vector3 levelfirstvector;
    // Use this for initialization
    void Start() {
        // Both start positions sit one layer height below the origin.
        bollfirstposition = new Vector3(0.8f, -0.28f-laycreat.heigh, -0.9f);
        gaizifirstposition = new Vector3(0.8f, -0.11f-laycreat.heigh, -0.9f);
        Creatlay(levels);
        levelUI.SetActive(true);
        levelfirsttext.text = 1 + "";
        levelsecondtext.text = 2 + "";
        levelfirstvector = levelstext.position;

        bollMove.CubeFly();
        bollMove.zhuzirotationy = 20;
    }

    // Update is called once per frame
    void Update() {
        // The labels are updated after NextLevel, so they already show the new level and the one
        // after it.
        if (laycreat.layfatherList.Count == 1) { NextLevel();
            levelfirsttext.text = levels + "";
            levelsecondtext.text = (levels + 1) + "";
        }
       
        // Pruning comes after the Count check, so a layer destroyed this frame is still counted
        // until the next one.
        laycreat.LayFatherTest();
        // The divisor is 10 + 10 × levels − 1, so level 1 gives 19, and the xialuonum of 1 set by
        // Creatlay shows as about 0.05. Level 3 gives 39.
        float value = bollMove.xialuonum / (10f + (levels * 10f) - 1f);
        levelslider.value = value;
        levelTime += Time.deltaTime;
        if (levelcanmove)
        {
            // The banner eases toward x = 0. After 2 seconds, a second Lerp in the same frame
            // pulls it toward −1800. Once x passes −900 it is put back at its Start world position
            // and stays still until the next NextLevel.
            levelstext.anchoredPosition3D = Vector3.Lerp(levelstext.anchoredPosition3D, new Vector3(0, 0, 0),3*Time.deltaTime);
            if (levelTime > 2) { levelstext.anchoredPosition3D = Vector3.Lerp(levelstext.anchoredPosition3D, new Vector3(-1800, 0, 0), 3 * Time.deltaTime); }
            while (levelstext.anchoredPosition3D.x < -900) { levelcanmove = false;
                levelstext.position = levelfirstvector;
            }
        }

    }

    private void FixedUpdate() {

        // Input rotation goes through laycreat's method and so uses laycreat.anglarSpeed.
        laycreat.ZhuZiZhuan();
    }


    /// <summary>
    /// Level 1 adds only the final layer at slot 20. Levels 2–4 add (levels − 1) × 10 layers from
    /// slot 20 with the final layer right above; level 3 fills 20–39 and puts the final at 40.
    /// Above 4, ten layers fill 20–29 and 10 × (levels − 1) more start at 30. At level 5 that is
    /// 30–69, with the final at 70.
    /// </summary>
    public void Creatlay(int levels) {
        if (levels == 1)
        {
            laycreat.CreatLayFirst();
            laycreat.CreateLaySecond();
            CreatLayFinal(0);
        }
        else if (levels>1 && levels<=4)
        {
            laycreat.CreatLayFirst();
            laycreat.CreateLaySecond();
            CreateLayReapeat(levels);
            CreatLayFinal((levels - 1) * 10);
        }
        else if (levels > 4)
        {
            laycreat.CreatLayFirst();
            laycreat.CreateLaySecond();
            CreateLayReapeat(2);
            CreateLayReapeat2(levels);
        }
        // Resets the progress counter that feeds the slider.
        bollMove.xialuonum = 1;
    }
    
    public void CreateLayReapeat(int levels) {
        //小物体的大小与圆周的个数和有关;圆周*个数/小物体的长=个数;(2 pi x @;)
        for (int i = 0; i < (levels - 1)*10; i++) {
            GameObject zhuziObject = GameObject.Find("zhuzi");
            GameObject laySecond = Instantiate(layfather);
            laySecond.transform.position = new Vector3(0, (i + 20) * heigh, 0);

            int angle = Random.Range(0, 5);
            laySecond.transform.Rotate(new Vector3(0, 30 * (angle), 0));//旋转各式范围取值0-5吗?
            laySecond.transform.parent = zhuziObject.transform;
            //list是一个可以存储列表的类;
            List<Transform> transList = new List<Transform>();//这个transList是小物体的所有transform(八个);
            foreach (Transform item in laySecond.transform) {//遍历父类的所有子类(小物体,小方块);
                transList.Add(item);//将转换的Transform类添加到list集合的transList里;
            }
            //随机挑选transList里的的transform移除,以改变圆柱子的对方块数;
            j = Random.Range(0, 8);
            Destroy(transList[j].gameObject);//这个地方的transList[i].gameObject是计算机随机挑选出来的;
            transList.RemoveAt(j);//剔除出去;

            //随机转换小物体的颜色(Random的Range范围是[0,8)不囊括8)
            angle = Random.Range(0, 7);
            transList[angle].gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");//材料要先存放在资源文件夹(文件名字为Resources)里;

            // A higher level raises this threshold, so fewer layers lose a second child. At level
            // 2 angles 3–6 (four of seven) qualify; at level 4 only 5–6 do.
            if (angle > levels)
            {
                transList.RemoveAt(angle);
                j = Random.Range(0, 6);
                Destroy(transList[j].gameObject);
            }
            laycreat.layfatherList.Add(laySecond);
        }
    }

    public void CreateLayReapeat2(int levels) {
        //小物体的大小与圆周的个数和有关;圆周*个数/小物体的长=个数;(2 pi x @;)
        for (int i = 0; i < 10*(levels - 1); i++) {
            GameObject zhuziObject = GameObject.Find("zhuzi");
            GameObject laySecond = Instantiate(layfather2);
            laySecond.transform.position = new Vector3(0, (i + 30) * heigh, 0);
            int angle = Random.Range(0, 5);
            laySecond.transform.Rotate(new Vector3(0, 30 * (angle), 0));//旋转各式范围取值0-5吗?
            laySecond.transform.parent = zhuziObject.transform;
            //list是一个可以存储列表的类;
            List<Transform> transList = new List<Transform>();//这个transList是小物体的所有transform(八个);
            foreach (Transform item in laySecond.transform) {//遍历父类的所有子类(小物体,小方块);
                if (item.transform.tag == "cube")
                    transList.Add(item);//将转换的Transform类添加到list集合的transList里;
            }
            //随机挑选transList里的的transform移除,以改变圆柱子的对方块数;
            j = Random.Range(0, 7);
            // levels2 rises with the level: at level 5 it is 0, so cube2 children are stripped for
            // six of seven j values; from level 11 on, never.
            int levels2 = levels - 5;
            if (j > levels2) {
                foreach (Transform item in laySecond.transform) {//遍历父类的所有子类(小物体,小方块);
                    if (item.transform.tag == "cube2")
                        Destroy(item.gameObject);//把黄色的方块类屏蔽掉;
                }
            }
            Destroy(transList[j].gameObject);//这个地方的transList[i].gameObject是计算机随机挑选出来的;
            transList.RemoveAt(j);//剔除出去;

            //随机转换小物体的颜色(Random的Range范围是[0,8)不囊括8)
            angle = Random.Range(0, 6);
            transList[angle].gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("red");//材料要先存放在资源文件夹(文件名字为Resources)里;

            //随机挑选是否剔除红色方块;如果保留的话则剔除两个方块;
            if (angle > levels2) {
                transList.RemoveAt(angle);
                j = Random.Range(0, 5);
                Destroy(transList[j].gameObject);
            }
            laycreat.layfatherList.Add(laySecond);
        }

        //最后创建终点柱子;
        CreatLayFinal(levels * 10);
    }

    public void NextLevel()
    {
        // The array includes zhuzi itself, and the destroyed layers leave null entries in
        // layfatherList until LayFatherTest prunes them.
        Transform[] all = zhuzi.GetComponentsInChildren<Transform>();//获得子类组件;  与获爸爸组件的区别一个是in一个是in parent;
        foreach (Transform item in all)
        {
            if (item.gameObject.tag == "lay")
            {
                Destroy(item.gameObject);//可以销毁物体;所以可以与setActtive(false)转换了
            }

        }
        // The ball and gaizi go back to their start before the new layers are built, so they begin
        // below the stack.
        boll.transform.position = bollfirstposition;
        gaizi.transform.position = gaizifirstposition;
        levels++;
        Creatlay(levels);
        levelcanmove = true;
        levelTime = 0;
        // Puts the new level number into the banner text shown by the slide in Update.
        levelstext.gameObject.GetComponent<Text>().text = "第" + levels + "关";
    }


    public void CreatLayFinal(int i)
    {
        GameObject zhuziObject = GameObject.Find("zhuzi");
        GameObject laysec = Instantiate(layfather3);
        // Slot i + 20 puts this layer directly above the last regular layer in each case of
        // Creatlay.
        laysec.transform.position = new Vector3(0,( i+20)*heigh, 0);
        laycreat.layfatherList.Add(laysec);
        laysec.transform.parent = zhuziObject.transform;
    }

}
