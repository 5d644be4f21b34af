/*
 * Builds and spins a stack of ring-shaped layers parented to the object named zhuzi. Start places
 * five opening layers and then fourteen more above them. Update prunes destroyed layers from
 * layfatherList and, while fewer than 15 remain, adds ten more higher up. It uses the layfather
 * prefab for the first four runtime batches and layfather2 after that. Each layer loses random
 * children and gets one red child. FixedUpdate turns zhuzi from keyboard or one-finger touch
 * input, scaled by anglarSpeed.
 */
using System.Collections.Generic;
//随机整数的类;
using UnityEngine;
using UnityEngine.SceneManagement;
//引用随机(挑选)类的包;
public class laycreat : MonoBehaviour {
    public GameObject layfather;
    public GameObject layfather2;
    private int j;
    public float anglarSpeed;//旋转速度;
    public GameObject zhuzi;
    /// <summary>
    /// Vertical spacing between layers: a layer in slot n sits at y = n × heigh.
    /// </summary>
    public float heigh;
    /// <summary>
    /// Holds every created layer. Entries read as null once destroyed, until LayFatherTest removes
    /// them, and wuxian also adds to this list and reads its Count.
    /// </summary>
    public List<GameObject> layfatherList = new List<GameObject>();//用来存储创造的层名字的List;
    public bollMove bollMove;
    public Transform bollTrans;
    /// <summary>
    /// Counts the batches added at runtime. It sets the height offset of the next batch and, past
    /// 3, switches to the second prefab.
    /// </summary>
    private int laycreatnum;
    public GameObject jiaoxue;
    // Use this for initialization
    void Start() {
        CreatLayFirst();
        CreateLaySecond();
        bollTrans = GameObject.Find("boll").GetComponent<Transform>();//寻找球的类,以用来访问Y轴;
    }

    // Update is called once per frame
    void Update() {
        // Pruning runs first so the Count check below sees only live layers.
        LayFatherTest();

        //实时创造层;
        if (layfatherList.Count < 15) {
            if (laycreatnum <= 3) {
                CreateLayReapeat(); laycreatnum++;
            }
            else { CreateLayReapeat2(); laycreatnum++; }
        }

    }

    private void FixedUpdate() {
        ZhuZiZhuan();
    }


    public void CreatLayFirst() {
        // Fills slots 1 to 5 and leaves slot 0 empty.
        for (int i = 1; i < 6; i++) {//这个循环执行的次数跟创造的层的个数一样;
            GameObject zhuziObject = GameObject.Find("zhuzi");//放背景的类;将创建的放在背景类的父类里;
            GameObject layOfFather = Instantiate(layfather);
            layOfFather.transform.position = new Vector3(0, i * heigh, 0);//柱子父亲位置改变;
            layOfFather.transform.parent = zhuziObject.transform;//将父类放在背景类的子类里;

            //list是一个可以存储列表的类;
            List<Transform> transList = new List<Transform>();//这个transList是小物体的所有transform(八个);
            foreach (Transform item in layOfFather.transform) {//遍历父类的所有子类(小物体,小方块);
                transList.Add(item);//将转换的Transform类添加到list集合的transList里;
            }


            //随机挑选transList里的的transform移除,以改变圆柱子的对方块数;
            j = Random.Range(0, 8);
            Destroy(transList[j].gameObject);//这个地方的transList[i].gameObject是计算机随机挑选出来的;
            // Destroy is deferred to the end of the frame, so the list entry is removed here to
            // keep the later random indexes on surviving children only.
            transList.RemoveAt(j);//剔除出去;

            layfatherList.Add(layOfFather);
        }
    }

    public void CreateLaySecond() {//创建第二个方法;
        //小物体的大小与圆周的个数和有关;圆周*个数/小物体的长=个数;(2 pi x @;)
        for (int i = 0; i < 14; i++) {
            GameObject zhuziObject = GameObject.Find("zhuzi");
            GameObject laySecond = Instantiate(layfather);
            // Continues with slots 6 to 19, directly above the first five.
            laySecond.transform.position = new Vector3(0, (i + 6) * heigh, 0);

            int angle = Random.Range(0, 5);
            // Turns the layer by 0, 30, 60, 90 or 120 degrees around the vertical axis.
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
            // Dropping the red child from the list keeps the next random pick (0 to 5 of the six
            // left) off it. Each layer therefore ends with six of its eight children, one of them
            // red.
            transList.RemoveAt(angle);

            j = Random.Range(0, 6);
            Destroy(transList[j].gameObject);

            layfatherList.Add(laySecond);
        }
    }

    public void CreateLayReapeat() {
        //小物体的大小与圆周的个数和有关;圆周*个数/小物体的长=个数;(2 pi x @;)
        for (int i = 0; i < 10; i++) {
            GameObject zhuziObject = GameObject.Find("zhuzi");
            GameObject laySecond = Instantiate(layfather);
            // The slot is 20 + laycreatnum × 10 + i: the first runtime batch fills 20–29 and the
            // next 30–39, so batches stack with no gaps above CreateLaySecond's slot 19.
            laySecond.transform.position = new Vector3(0, (i + 20 + laycreatnum * 10) * heigh, 0);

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

            //随机挑选是否剔除红色方块;如果保留的手拥有则剔除两个方块;
            if (angle > 2) {
                transList.RemoveAt(angle);
                j = Random.Range(0, 6);
                Destroy(transList[j].gameObject);
            }

            layfatherList.Add(laySecond);
        }
    }

    public void CreateLayReapeat2() {
        //小物体的大小与圆周的个数和有关;圆周*个数/小物体的长=个数;(2 pi x @;)
        for (int i = 0; i < 10; i++) {
            GameObject zhuziObject = GameObject.Find("zhuzi");
            GameObject laySecond = Instantiate(layfather2);
            laySecond.transform.position = new Vector3(0, (i + 20 + laycreatnum * 10) * heigh, 0);
            int angle = Random.Range(0, 5);
            laySecond.transform.Rotate(new Vector3(0, 30 * (angle), 0));//旋转各式范围取值0-5吗?
            laySecond.transform.parent = zhuziObject.transform;
            //list是一个可以存储列表的类;
            List<Transform> transList = new List<Transform>();//这个transList是小物体的所有transform(八个);
            foreach (Transform item in laySecond.transform) {//遍历父类的所有子类(小物体,小方块);
                // Only children tagged cube can be picked below; cube2 children are handled by the
                // separate check.
                if(item.transform.tag=="cube")
                transList.Add(item);//将转换的Transform类添加到list集合的transList里;
            }
            //随机挑选transList里的的transform移除,以改变圆柱子的对方块数;
            j = Random.Range(0, 7);
            // A j of 5 or 6 (two of seven outcomes) also destroys every cube2 child of the layer.
            if (j > 4) {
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
            if (angle > 3) {
                transList.RemoveAt(angle);
                j = Random.Range(0, 5);
                Destroy(transList[j].gameObject);
            }

            layfatherList.Add(laySecond);
        }
    }

    public void LayFatherTest() {
        // Walking backwards means RemoveAt never shifts entries not yet visited, and Unity's ==
        // null is true for destroyed objects.
        for (int i = layfatherList.Count - 1; i >= 0; i--) {
            if (layfatherList[i] == null) {
                layfatherList.RemoveAt(i);
            }
        }
    }

    public void ZhuZiZhuan() {

        float horizontal = Input.GetAxis("Horizontal");//函数中除杂的方法,主方向为Horizontal,辅助方向为Vertical;返回值是-1到1
        // Each physics step turns zhuzi by horizontal × anglarSpeed × 1.1 degrees. For example,
        // full right input with anglarSpeed 2 gives 2.2 degrees per step.
        GameObject.Find("zhuzi").transform.Rotate(Vector3.up * horizontal * anglarSpeed * 1.1f);
        // The tutorial hides only when there is input while rotation is enabled, so presses on the
        // menu (speed 0) leave it visible.
        if (horizontal != 0 && anglarSpeed != 0) {
            jiaoxue.SetActive(false);
        }

        if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved) {
            jiaoxue.SetActive(false);
            // The negative sign turns the column opposite to positive keyboard input. Inside
            // FixedUpdate, deltaTime is the fixed step: deltaPosition.x 10, anglarSpeed 2 and a
            // step of 0.02 give −0.4 degrees.
            GameObject.Find("zhuzi").transform.Rotate(-Vector3.up * anglarSpeed * Input.touches[0].deltaPosition.x * Time.deltaTime);

        }
    }


}
