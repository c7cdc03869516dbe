/*
 * Loads event records from deploy.json in Awake, then either runs first-launch setup or loads the
 * saved values. In Start, a time string read through Synthesis is compared with the current time.
 * More than an hour away pays silver per full hour, capped by GetFloatOuttime at 24 hours;
 * otherwise a coroutine counts down the rest of the hour and then calls Synthesis.Addsilver.
 * MainBg.ClickTraining stops that countdown through StopTiming.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;
using System;
using UnityEngine.UI;
namespace Meldedex
{
    /// <summary>
    /// One event record; Read puts one entry in each of its lists.
    /// </summary>
    [System.Serializable]
    public class Data
    {
        /// <summary>
        /// 事件
        /// </summary>
        public string m_Event;
        /// <summary>
        /// 选择
        /// </summary>
        public List<string> m_Select = new List<string>();
        /// <summary>
        /// 奖励
        /// </summary>
        public List<string> m_Rewad = new List<string>();
        /// <summary>
        /// 消耗资源
        /// </summary>
        public List<string> m_Consume = new List<string>();
        /// <summary>
        /// 抽取事件概率
        /// </summary>
        public string Galv;
    }

    [System.Serializable]
    public class Root
    {
        public List<Data> m_Alldata = new List<Data>();
    }

    public class ReadJson : MonoBehaviour
    {
        public static ReadJson Instance;

        [SerializeField]
        private TextAsset textJson;
        [SerializeField]
        private Root m_root;
        private List<Data> m_Alldata;

        private string Path;

        /// <summary>
        /// 用于计算离线时间差（单位为秒）
        /// </summary>
        private float AllOutTime;

        /// <summary>
        /// 离线时间中
        /// </summary>
        private TimeSpan OutLineTotal;

        public Synthesis m_synthesis;

        public GameObject m_BeginBG;

        public Button m_BeginBtn;

        private int IsFirst;

        private void Awake()
        {
            Instance = this;
            // Read runs in Awake so GetTextdata has records before any Start uses them.
            Read();

            //判断如果“第一次”数据为0，该玩家为第一次，界面显示IsfristBg，更改该值为“1”
           if(PlayerPrefs.GetInt("第一次")== 0)
           {
                // PlayerPrefs.GetInt returns 0 for a missing key, so a missing key or a stored 0
                // reaches this branch.
                IsFirst =1;
                PlayerPrefs.SetInt("第一次", IsFirst);
                //界面显示IsfristBg
                MainBg.Instance.ShowFirstBG();
                // On first launch the field defaults are written, so later GetData calls load
                // them.
                Gamedeploy.SaveData();
           }
            //为第二次及其以后进行游戏的玩家获取数据
           else
           {
                // Loads the keys SaveData writes; a missing key reads as 0.
                Gamedeploy.GetData();
           }
        }
        // Start is called before the first frame update
        void Start()
        {
            m_BeginBtn.onClick.AddListener(CloseBeginBG);

            //如果“离线时间”没有数据
            if (m_synthesis.Read() == string.Empty)
            {
                // With no stored time, neither offline silver nor the countdown starts here.
                Debug.Log(null);
            }
            else
            {
                //计算下线的时间
                DateTime dt = DateTime.Parse(m_synthesis.Read());
                OutLineTotal = DateTime.Now - dt;
                AllOutTime = GetFloatOuttime(OutLineTotal);

                //判断分配白银的条件
                if (AllOutTime > 3600)
                {
                    // For example, 3 h 20 min offline is 12000 s, which floors to 3.
                    int outnum = (int)Math.Floor(AllOutTime / 3600);
                    m_synthesis.Addsilver(outnum, "1");
                }
                else//打开游戏计时器
                {
                    // For example, 20 min offline is 1200 s, leaving 2400 s; exactly 3600 s leaves
                    // 0, and the coroutine pays on its first check.
                    float time = 3600 - AllOutTime;
                    StartTiming(time);
                }
            }

        }

        private void CloseBeginBG()
        {
            m_BeginBG.SetActive(false);
        }

        /// <summary>
        /// 获取时间差的秒数（参数是两个时间的差值）
        /// </summary>
        public float GetFloatOuttime(TimeSpan Ts)
        {
            // A day or more is capped at 86400 s; under a day, hours, minutes and seconds are
            // added and milliseconds dropped, so 1:02:03 gives 3723.
            float num = 0;
            if (Ts.Days >= 1) {
                num = 3600 * 24;
            }
            else if(Ts.Days<1)
            {
                Debug.Log("时间差值=" + Ts);
                num = Ts.Hours * 3600 + Ts.Minutes * 60 + Ts.Seconds;
            }
            return num;
        }

        /// <summary>
        /// 开始计时
        /// </summary>
        public  void StartTiming(float time)
        {
            // Started by name with one argument so StopTiming can stop it by the same string.
            StartCoroutine("Getsilver", time);
        }

        /// <summary>
        /// 停止白银计时
        /// </summary>
        public  void StopTiming()
        {
            StopCoroutine("Getsilver");
        }

        /// <summary>
        /// 收获白银计时器
        /// </summary>
        IEnumerator Getsilver(float time)
        {
            while (true)
            {
                if (time > 0)
                {
                    // Counts whole seconds: 2400 left means about 2400 ticks, and a fractional
                    // start such as 0.5 takes one tick.
                    yield return new WaitForSeconds(1);
                    time--;
                }
                else
                {
                    // Pays once and then stops, so silver arrives at most once per started
                    // countdown.
                    m_synthesis.Addsilver();
                    StopTiming();
                    yield break;
                }
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 读取JSON数据
        /// </summary>
        private void Read()
        {
            using StreamReader sr = new StreamReader(Application.dataPath + "/Resources" + "/deploy.json");
            string jsonStr = sr.ReadToEnd();
            JsonData _json = JsonMapper.ToObject(jsonStr);
            Debug.Log(_json.Count);

            // A fresh list on each call, so a second Read replaces the records.
            m_Alldata = new List<Data>();
            // Each top-level JSON entry is read by position (0 event text, 1 choice, 2 reward, 3
            // cost, 4 draw chance), and each value is stored as a string.
            for (int i = 0; i < _json.Count; i++)
            {
                Data _data = new Data();
                _data.m_Event = _json[i][0].ToString();
                _data.m_Select.Add(_json[i][1].ToString());
                _data.m_Rewad.Add(_json[i][2].ToString());
                _data.m_Consume.Add(_json[i][3].ToString());
                _data.Galv = _json[i][4].ToString();
                m_Alldata.Add(_data);
            }
        }
        /// <summary>
        /// 获取随机数，概率性根据不同的概率结果
        /// </summary>
        public int GetRandomIndex()
        {
            // Same weighted draw as Gamedeploy.GetRandomIndex; the two must use the same table.
            int roll = UnityEngine.Random.Range(1, 101);
            int num = 0;
            for (int i = 0; i < Gamedeploy.m_Probability.Count; i++)
            {
                num += Gamedeploy.m_Probability[i];
                if (roll < num)
                {
                    return i;
                }
            }
            return 0;
        }
        /// <summary>
        /// 获取故事的数据
        /// </summary>
        public Data GetTextdata(int Index)
        {
            // m_Alldata is filled by Read, which Awake calls.
            return m_Alldata[Index];
        }
    }
}
