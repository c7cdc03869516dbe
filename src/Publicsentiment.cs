/*
 * Runs the 民情 event screen. Each time it is enabled, a bar fills over 30 seconds, then
 * Gamedeploy.GetRandomIndex draws a story whose text and two choices come from the Gamedeploy
 * tables at that index. A choice first pays its cost from m_Consume and, only if paid, applies
 * m_reward and closes back to the main screen. IsClick keeps both choices inert until a story is
 * shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Meldedex
{
    /// <summary>
    /// 民情界面
    /// </summary>
    public class Publicsentiment:MonoBehaviour
    {
        public static Publicsentiment Instance;

        public Text m_StoryText;
        public Button m_SelectA;
        public Text m_SelectAText;
        public Button m_SelectB;
        public Text m_SelectBText;

        public Image m_Bar;
        public float m_Percentage;

        public Button m_Back_btn;

        /// <summary>
        /// Main screen, hidden by MainBg.ClickSentiment and shown again by Close.
        /// </summary>
        public GameObject m_MainBG;

        #region 成员变量

        /// <summary>
        /// 故事索引
        /// </summary>
        private int StoryIndex;

        /// <summary>
        /// 故事数据
        /// </summary>
        private Data m_data;

        /// <summary>
        /// 点击按键的索引
        /// </summary>
        private int ClickIndex=-1;

        /// <summary>
        /// 是否按键
        /// </summary>
        private bool IsClick;

        #endregion


        private void Awake()
        {
            m_Percentage = 0;
            m_Bar.fillAmount = m_Percentage;
            Instance = this;
        }

        void Start()
        {
            IsClick = false;
            Init();
        }

        private void Init()
        {
            m_Back_btn.onClick.AddListener(Close);
            m_SelectA.onClick.AddListener(ClickA);
            m_SelectB.onClick.AddListener(ClickB);
           
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                // The W key draws a story at once, even while the bar is still running.
                StoryIndex = Gamedeploy.GetRandomIndex();
                SetText(StoryIndex);
            }
        }

        private void OnEnable()
        {
            // Restarts on every enable; started by name so Close can stop it with the same string.
            StartCoroutine("CountDown");
        }

        IEnumerator CountDown()
        {
            float m_Time = 0;
            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                if (m_Time < 30)
                {
                    //倒计时
                    m_Time += 0.1f;
                    // For example, after 15 s the bar is half full; the story appears after about
                    // 300 ticks.
                    m_Percentage = m_Time / 30;
                    m_Bar.fillAmount = m_Percentage;
                }
                else
                {
                    //结束倒计时计算随机的事件
                    StoryIndex = Gamedeploy.GetRandomIndex();
                    Debug.Log(StoryIndex);
                    SetText(StoryIndex);
                    yield break;
                }
            }


        }
        /// <summary>
        /// 设置文本正文
        /// </summary>
        /// <param name="StoryIndex"></param>
        private void SetText(int StoryIndex)
        {

            // The same index reads m_stor and m_select, so those lists must stay in the same
            // order.
            m_StoryText.text = Gamedeploy.m_stor[StoryIndex];
            m_SelectAText.text = Gamedeploy.m_select[StoryIndex][0];
            m_SelectBText.text = Gamedeploy.m_select[StoryIndex][1];
            IsClick = true;
        }

        private void ClickA()
        {
            if (IsClick)
            {
                ClickIndex = 0;
                // If silver falls short, Consume returns false: there is no reward, the panel
                // stays open and the other choice can still be picked.
                if (Consume())
                {
                    DealwithReward();
                    Close();
                }
            }
            
        }

        private void ClickB()
        {
            if (IsClick)
            {
                ClickIndex = 1;
                if (Consume())
                {
                    DealwithReward();
                    Close();
                }
            }
        }

        private void DealwithReward()
        {
            // For story 0, choice A gives 阅历+200点, which adds 200 阅历.
            string str = Gamedeploy.m_reward[StoryIndex][ClickIndex];

            // Each kind is checked on its own; 民意+0 still passes this test and saves with no
            // change.
            if (str.Contains("民意"))
            {
                int num=GetNum(str);
                Gamedeploy.Popular += num;
                Debug.Log("民意:" + Gamedeploy.Popular);
                Gamedeploy.SaveData();
            }

            if (str.Contains("阅历"))
            {
                int num = GetNum(str);
                Gamedeploy.Exp += num;
                Debug.Log("阅历" + num);
                Gamedeploy.SaveData();
            }

            Debug.Log("获取：" + Gamedeploy.m_reward[StoryIndex][ClickIndex]);
        }
        /// <summary>
        /// 消耗
        /// </summary>
        private bool Consume()
        {
            string str = Gamedeploy.m_Consume[StoryIndex][ClickIndex];

            // Entries without 白银, such as null or 无, cost nothing and return true.
            if (str.Contains("白银"))
            {
                int num = GetNum(str);
                // GetNum drops the minus sign, so 白银-500 gives 500, which is compared and then
                // subtracted; at the default 100 silver, only the 50 cost is affordable.
                if (Gamedeploy.Silver < num)
                {
                    return false;
                }
                Gamedeploy.Silver -= num;
                Debug.Log("白银:" + Gamedeploy.Silver);
                Gamedeploy.SaveData();
                return true;
            }
            else
            {
                return true;
            }
        }

        private int GetNum(string m_str)
        {
            // Every non-digit is removed and the remaining digits are joined; a string with no
            // digits becomes empty, TryParse fails and 0 is returned.
            string str = System.Text.RegularExpressions.Regex.Replace(m_str, @"[^0-9]+", string.Empty);

            int num;
            int.TryParse(str,out num);

            return num;
        }

        /// <summary>
        /// 关闭民情界面
        /// </summary>
        private void Close()
        {
            //结束协程
            StopCoroutine("CountDown");
            // Deactivating the object also stops its coroutines; the resets below make the next
            // open start with an empty bar and inert choices.
            this.gameObject.SetActive(false);
            m_Percentage = 0;
            m_Bar.fillAmount = m_Percentage;
            m_StoryText.text = string.Empty;
            m_SelectAText.text = string.Empty;
            m_SelectBText.text = string.Empty;
            m_MainBG.SetActive(true);
            IsClick = false;
        }

    }
}
