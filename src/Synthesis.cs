/*
 * Runs a merge screen where units sit in a fixed array of slot objects whose Unity tag names their
 * level, with "zero" marking an empty slot. Start subscribes to the drag events, wires the buttons
 * and rebuilds the units saved in PlayerPrefs. Training fills the first empty slot, while
 * ChangeHourSilver and Addsilver keep HoursSilver, the summed per-hour income shown in
 * m_TimeObtain, in step with the slots. Going back stores the exit time and the slots, then starts
 * an hour timer. Tag names and saved level numbers convert through ReturnLevel and GetString,
 * which both follow the m_LevelType order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Meldedex
{
    /// <summary>
    /// Each name doubles as a tag string and each number as a level, so zero means an empty slot
    /// and one to eight are unit levels.
    /// </summary>
    public enum m_LevelType
    {
        zero,
        one,
        two,
        three,
        four,
        five,
        six,
        seven,
        eight
    }

    public class Synthesis : MonoBehaviour
    {

        /// <summary>
        /// Assigned in Awake, so the most recently woken instance is the one others reach.
        /// </summary>
        public static Synthesis Instance;

        public GameObject m_Bg;


        /// <summary>
        /// A slot's array index is also the suffix of its PlayerPrefs keys in SaveArms and GetArms.
        /// </summary>
        public GameObject[] m_AllCarrier;

        //交易额度
        public Text m_TimeObtain;

        //训练兵
        public Button m_Training_btn;

        /// <summary>
        /// 卖兵
        /// </summary>
        public Button m_Sell_btn;

        /// <summary>
        /// 预设体
        /// </summary>
        public GameObject Arms;

        //等级
        public Text m_LevelText;

        //拖拽的图标
        public Image m_TempImage;

        public Button m_Back_btn;

        public GameObject m_GameBG;

        /// <summary>
        /// Set only in Backmain; if Save runs before that, it writes the default DateTime.
        /// </summary>
        private DateTime OutLineTime;

        /// <summary>
        /// 每小时金钱
        /// </summary>
        private int HoursSilver;


        void Awake()
        {
            Instance = this;
        }



        // Use this for initialization
        void Start()
        {
            Init();
        }




        private void Init()
        {
            // Static events outlive this object, so OnDestroy removes these same handlers.
            PropDrag.onBeginDrag += OnBeginAc;
            PropDrag.onDrag += OnActive;
            PropDrag.onEndDrag += OffActive;

            m_Training_btn.onClick.AddListener(ClickTraining);

            m_Back_btn.onClick.AddListener(Backmain);

            GetArms();
        }

        void OnEnable()
        {

        }


        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            PropDrag.onBeginDrag -= OnBeginAc;
            PropDrag.onDrag -= OnActive;
            PropDrag.onEndDrag -= OffActive;

        }

        private void ClickTraining()
        {
            // A unit costs 500 Exp; with less, the click does nothing and nothing is saved.
            if (Gamedeploy.Exp < 500)
            {
                return;
            }
            // Only the first empty slot gets a unit; break stops after one, and a full board
            // leaves Exp untouched.
            for (int i = 0; i < m_AllCarrier.Length; i++)
            {
                if (m_AllCarrier[i].tag == "zero")
                {
                    GameObject m_GameObjectArms = Instantiate(Arms);

                    m_GameObjectArms.transform.SetParent(m_AllCarrier[i].transform);
                    m_AllCarrier[i].tag = m_LevelType.one.ToString();
                    m_GameObjectArms.transform.localPosition = Vector3.zero;
                    m_GameObjectArms.transform.Find("Text").GetComponent<Text>().text = "Lv:" + 1;
                    m_GameObjectArms.transform.localScale = Vector3.one;
                    m_GameObjectArms.SetActive(true);
                    m_GameObjectArms.tag = m_LevelType.one.ToString();

                    // A level 1 unit maps to price index 0, so training adds m_sellprice[0] to
                    // hourly income.
                    HoursSilver += Gamedeploy.m_sellprice[PropDrag.Instance.ReturnLevel(m_GameObjectArms.tag) - 1];

                    m_TimeObtain.text = HoursSilver.ToString();

                    Gamedeploy.Exp -= 500;

                    Gamedeploy.SaveData();

                    break;
                }

            }
        }


        private void SaveArms()
        {
            // Income is stored with the slots because GetArms restores it rather than recomputing
            // it.
            PlayerPrefs.SetInt("金钱", HoursSilver);

            for (int i = 0; i < m_AllCarrier.Length; i++)
            {
                if (m_AllCarrier[i].tag != "zero")
                {

                    // Only the presence of this key matters on load; its value is the slot index.
                    PlayerPrefs.SetString("位置" + i, i.ToString());
                    PlayerPrefs.SetInt("等级" + i, ReturnLevel(m_AllCarrier[i].tag));
                    PlayerPrefs.Save();
                }
                else
                {
                    // An empty string marks the slot as vacant so GetArms skips it; its old level
                    // key is left behind.
                    PlayerPrefs.SetString("位置" + i, string.Empty);
                    Debug.Log("" + i);
                }


            }
        }



        /// <summary>
        /// 加载武器
        /// </summary>
        private void GetArms()
        {

            for (int i = 0; i < m_AllCarrier.Length; i++)
            {
                // A key never written also reads as an empty string, so a first run loads no
                // units.
                if (PlayerPrefs.GetString("位置" + i) != string.Empty)
                {
                    int Level = PlayerPrefs.GetInt("等级" + i);
                    GameObject m_GameObjectArms = Instantiate(Arms);
                    m_GameObjectArms.transform.SetParent(m_AllCarrier[i].transform);
                    m_GameObjectArms.transform.localPosition = Vector3.zero;
                    m_GameObjectArms.transform.Find("Text").GetComponent<Text>().text = "Lv:" + Level;
                    m_GameObjectArms.transform.localScale = Vector3.one;
                    // Both the slot and the unit take the level name; a saved level outside 0 to 8
                    // becomes "zero".
                    m_AllCarrier[i].tag = GetString(Level);
                    m_GameObjectArms.tag = GetString(Level);
                    m_GameObjectArms.SetActive(true);
                }
            }
            HoursSilver = PlayerPrefs.GetInt("金钱");
            m_TimeObtain.text = HoursSilver.ToString();
        }


        /// <summary>
        /// Accounts for a merge: two units of level Idx-1 leave and one of level Idx arrives. For
        /// Idx 3 it subtracts 2 * m_sellprice[1] and adds m_sellprice[2]. Idx must be at least 2.
        /// </summary>
        public void ChangeHourSilver(int Idx)
        {
            HoursSilver -= Gamedeploy.m_sellprice[Idx - 2] * 2;
            HoursSilver += Gamedeploy.m_sellprice[Idx - 1];

            m_TimeObtain.text = HoursSilver.ToString();
        }



        //存储退出时间
        public void Save()
        {
            PlayerPrefs.SetString("退出时间", OutLineTime.ToString());
            PlayerPrefs.Save();
        }
        //获取退出时间
        public string Read()
        {
            // Returns the text written by Save, or an empty string if it was never saved.
            return PlayerPrefs.GetString("退出时间");
        }

        private void Backmain()
        {
            // The screen is hidden first, then the exit time and the slots are saved before the
            // timer starts.
            gameObject.SetActive(false);
            m_GameBG.SetActive(true);

            OutLineTime = DateTime.Now;
            Debug.Log("退出时间=" + OutLineTime);
            Save();

            SaveArms();

            // Starts a one-hour timer: 60 * 60 = 3600 seconds.
            ReadJson.Instance.StartTiming(60 * 60);
        }

        /// <summary>
        /// Credits one hour of income to Silver and persists it.
        /// </summary>
        public void Addsilver()
        {
            Gamedeploy.Silver += HoursSilver;
            Gamedeploy.SaveData();
        }

        public void Addsilver(int Hours, string m_Str)
        {
            // Credits several hours at once; with HoursSilver 120 and Hours 3, Silver rises by
            // 360.
            Gamedeploy.Silver += HoursSilver * Hours;
            Gamedeploy.SaveData();

        }

        /// <summary>
        /// Moves price out of the hourly income into Silver, so the display drops by the same
        /// amount.
        /// </summary>
        public void Addsilver(int price)
        {
            Gamedeploy.Silver += price;
            HoursSilver -= price;
            Debug.Log("price:" + price);
            m_TimeObtain.text = HoursSilver.ToString();
            Gamedeploy.SaveData();
        }

        private void OnBeginAc(Sprite varS)
        {
            m_TempImage.gameObject.SetActive(true);
            m_TempImage.sprite = varS;

        }



        private void OnActive(Sprite varS)
        {
            // Keeps the dragged icon under the pointer for every drag event.
            m_TempImage.transform.position = Input.mousePosition;

        }

        private void OffActive(Sprite varS)
        {
            m_TempImage.gameObject.SetActive(false);
        }



        /// <summary>
        /// Maps a tag to its level number; any tag other than the nine names returns 100.
        /// </summary>
        public int ReturnLevel(string m_Tag)
        {
            switch (m_Tag)
            {
                case "zero":
                    return (int)m_LevelType.zero;
                case "one":
                    return (int)m_LevelType.one;
                case "two":
                    return (int)m_LevelType.two;
                case "three":
                    return (int)m_LevelType.three;
                case "four":
                    return (int)m_LevelType.four;
                case "five":
                    return (int)m_LevelType.five;
                case "six":
                    return (int)m_LevelType.six;
                case "seven":
                    return (int)m_LevelType.seven;
                case "eight":
                    return (int)m_LevelType.eight;
                default:
                    break;
            }

            return 100;

        }



        /// <summary>
        /// The inverse of ReturnLevel for 0 to 8; any other number falls back to "zero", which
        /// marks a slot empty.
        /// </summary>
        public string GetString(int num)
        {

            switch (num)
            {
                case 0:
                    return m_LevelType.zero.ToString();

                case 1:
                    return m_LevelType.one.ToString();

                case 2:
                    return m_LevelType.two.ToString();

                case 3:
                    return m_LevelType.three.ToString();

                case 4:
                    return m_LevelType.four.ToString();

                case 5:
                    return m_LevelType.five.ToString();

                case 6:
                    return m_LevelType.six.ToString();

                case 7:
                    return m_LevelType.seven.ToString();

                case 8:
                    return m_LevelType.eight.ToString();
            }

            return m_LevelType.zero.ToString();
        }



    }
}
