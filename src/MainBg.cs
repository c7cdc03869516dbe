/*
 * Runs the main screen. Start wires every button to a handler. Each handler reads or changes the
 * static values in Gamedeploy, mostly followed by Gamedeploy.SaveData so PlayerPrefs keeps up with
 * them. The four study buttons pass the current rank to RandomProp, which takes that rank's 阅历
 * price and returns a random gain for one attribute. ClickPromotion takes one threshold from all
 * five attributes to raise Prestige, and ClickPointsoldier runs a 20-second coroutine that pays
 * 阅历. The 民情 and 练兵 buttons open their screens by hiding this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Meldedex
{
    /// <summary>
    /// 主界面背景
    /// </summary>
    public class MainBg : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; ReadJson's Awake calls ShowFirstBG through it, so it is only set for
        /// that call if this Awake has already run.
        /// </summary>
        public static MainBg Instance;
        /// <summary>
        /// First-launch panel: ShowFirstBG opens it and the CloseFrist button hides it through
        /// CloseFirstBG.
        /// </summary>
        public GameObject m_FristBG;
        public Button CloseFrist;
        /// <summary>
        /// 点兵按钮
        /// </summary>
        public Button Pointsoldier_btn;
        /// <summary>
        /// 军令按钮
        /// </summary>
        public Button Militaryorder_btn;
        /// <summary>
        /// 资产按钮
        /// </summary>
        public Button Property_btn;
        /// <summary>
        /// 兵法按钮
        /// </summary>
        public Button Artofwar_btn;
        /// <summary>
        /// Price label for 兵法; ShowPromotion writes the same text into this and the other three
        /// study labels.
        /// </summary>
        public Text Artofwar_text;
        /// <summary>
        /// 礼仪按钮
        /// </summary>
        public Button Etiquette_btn;
        public Text Etiquette_text;
        /// <summary>
        /// 道德按钮
        /// </summary>
        public Button Moral_btn;
        public Text Moral_text;
        /// <summary>
        /// 历史按钮
        /// </summary>
        public Button History_btn;
        public Text History_text;
        /// <summary>
        /// 民情按钮
        /// </summary>
        public Button Sentiment_btn;
        /// <summary>
        /// Shown by ClickSentiment in place of this object; Publicsentiment.Close shows the main
        /// screen again.
        /// </summary>
        public GameObject Pubilcsentimentbg;
        /// <summary>
        /// 练兵按钮
        /// </summary>
        public Button Training_btn;

        /// <summary>
        /// 练兵 screen, shown by ClickTraining in place of this object.
        /// </summary>
        public GameObject m_SynthesisBG;

        /// <summary>
        /// 晋升按钮
        /// </summary>
        public Button Promotion_btn;
        /// <summary>
        /// 点兵界面
        /// </summary>
        public GameObject Pointsoldier_BG;
        /// <summary>
        /// 点兵计时进度条
        /// </summary>
        public Image TimeingIamge;
        /// <summary>
        /// 军令界面
        /// </summary>
        public GameObject Militaryorder_BG;
        /// <summary>
        /// 军令界面关闭
        /// </summary>
        public Button CloseMilitaryorder_btn;
        /// <summary>
        /// 资产界面
        /// </summary>
        public GameObject Property_BG;
        /// <summary>
        /// 资产界面关闭
        /// </summary>
        public Button CloseProperty_btn;

        /// <summary>
        /// Public so ReadJson can open the first-launch panel when the 第一次 key is still 0.
        /// </summary>
        public void ShowFirstBG()
        {
            m_FristBG.SetActive(true);
        }

        private void CloseFirstBG()
        {
            m_FristBG.SetActive(false);
        }
        private void Awake()
        {
            Instance = this;
        }
        // Start is called before the first frame update
        void Start()
        {
            Init();
            // Start runs after every Awake in the scene, including ReadJson's, which loads the
            // saved values, so these labels use the loaded rank.
            ShowPromotion();
        }

        private void Init()
        {
            Pointsoldier_btn.onClick.AddListener(ClickPointsoldier);
            Militaryorder_btn.onClick.AddListener(ClickMilitaryorder);
            CloseMilitaryorder_btn.onClick.AddListener(CloseMilitaryorder);
            Property_btn.onClick.AddListener(ClickProperty);
            CloseProperty_btn.onClick.AddListener(CloseProperty);
            Artofwar_btn.onClick.AddListener(ClickArtofwar);
            Etiquette_btn.onClick.AddListener(ClickEtiquette);
            Moral_btn.onClick.AddListener(ClickMoral);
            History_btn.onClick.AddListener(ClickHistory);
            Sentiment_btn.onClick.AddListener(ClickSentiment);
            Training_btn.onClick.AddListener(ClickTraining);
            Promotion_btn.onClick.AddListener(ClickPromotion);
            CloseFrist.onClick.AddListener(CloseFirstBG);
        }

        // Update is called once per frame
        void Update()
        {
        }

        private void ClickPointsoldier()
        {
            Pointsoldier_BG.SetActive(true);
            // Only the 点兵 button and the two buttons that hide this object are locked; the
            // coroutine unlocks all three when it ends.
            Pointsoldier_btn.interactable = false;

            // ClickSentiment and ClickTraining deactivate this GameObject, which would stop the
            // countdown coroutine, so they stay disabled until it pays out.
            Sentiment_btn.interactable = false;
            Training_btn.interactable = false;

            // Started by name so the StopCoroutine call with the same string inside the coroutine
            // refers to it.
            StartCoroutine("PointsoldierCoutDown");
        }

        private void ClickMilitaryorder()
        {
            Militaryorder_BG.SetActive(true);

        }

        private void CloseMilitaryorder()
        {
            Militaryorder_BG.SetActive(false);
        }

        private void ClickProperty()
        {
            Property_BG.SetActive(true);

        }

        private void CloseProperty()
        {
            Property_BG.SetActive(false);
        }
        /// <summary>
        /// 点击兵法按钮
        /// </summary>
        private void ClickArtofwar()
        {
            // If experience is short RandomProp returns 0 and the save still runs.
            int exp= RandomProp(Gamedeploy.m_Post[Gamedeploy.Prestige]);
            Debug.Log("兵法" + exp);
            // With the default 500 阅历 at 将士, five clicks each cost 100 and add 1 to 5 here; a
            // sixth click adds 0.
            Gamedeploy.Resourceful += exp;
            Gamedeploy.SaveData();
        }

        private void ClickEtiquette()
        {
            int exp = RandomProp(Gamedeploy.m_Post[Gamedeploy.Prestige]);
            Debug.Log("礼仪" + exp);
            Gamedeploy.Character += exp;
            Gamedeploy.SaveData();
        }

        private void ClickMoral()
        {
            int exp = RandomProp(Gamedeploy.m_Post[Gamedeploy.Prestige]);
            Debug.Log("道德" + exp);
            Gamedeploy.Deyi += exp;
            Gamedeploy.SaveData();
        }

        private void ClickHistory()
        {
            int exp = RandomProp(Gamedeploy.m_Post[Gamedeploy.Prestige]);
            Debug.Log("历史" + exp);
            Gamedeploy.Knowledge += exp;
            Gamedeploy.SaveData();
        }

        private void ClickSentiment()
        {
            Pubilcsentimentbg.SetActive(true);
            this.gameObject.SetActive(false);
            Debug.Log("民情");
        }

        private void ClickTraining()
        {
            m_SynthesisBG.SetActive(true);
            this.gameObject.SetActive(false);
            // Stops ReadJson's hourly silver countdown; nothing in this handler restarts it.
            ReadJson.Instance.StopTiming();
            Debug.Log("练兵");
        }

        private void ClickPromotion()
        {
            Debug.Log("晋升");
            // Threshold for the current rank. At 将士 it is 100, so every attribute needs at least
            // 100; each then loses 100 and Prestige becomes 1 (校尉), whose threshold is 300. 元帅
            // maps to 0, but the first test below blocks promotion from the last rank.
            int num = Gamedeploy.m_Promotion[Gamedeploy.m_Post[Gamedeploy.Prestige]];
            if (Gamedeploy.Prestige < Gamedeploy.m_Post.Count - 1 && Gamedeploy.Resourceful >= num && Gamedeploy.Character >= num && Gamedeploy.Deyi >= num && Gamedeploy.Knowledge >= num && Gamedeploy.Popular >= num)
            {
                Gamedeploy.Prestige++;
                Gamedeploy.Resourceful -= num;
                Gamedeploy.Character -= num;
                Gamedeploy.Deyi -= num;
                Gamedeploy.Knowledge -= num;
                Gamedeploy.Popular -= num;
                // The rank changed, so the study price labels move to the new price.
                ShowPromotion();
            }
            // Runs when promotion fails too, saving the unchanged values.
            Gamedeploy.SaveData();
        }

        private void ShowPromotion()
        {
            // Shows the study price of the current rank; for example, after reaching 校尉 the text
            // shows 500.
            string str = "阅历：" + Gamedeploy.m_Study[Gamedeploy.m_Post[Gamedeploy.Prestige]];
            Artofwar_text.text = str;
            Etiquette_text.text = str;
            Moral_text.text = str;
            History_text.text = str;
        }

        IEnumerator PointsoldierCoutDown()
        {
            // The bar and timer start from Gamedeploy.Countdown; with its default 0, the loop
            // takes 200 ticks of 0.1 s before paying out.
            TimeingIamge.fillAmount = Gamedeploy.Countdown;
            float timer= Gamedeploy.Countdown;
            while (true)
            {
                if (timer < 20)
                {
                    yield return new WaitForSeconds(0.1f);
                    timer += 0.1f;
                    // Fill is elapsed time over 20: at 5 s the bar is a quarter full.
                    TimeingIamge.fillAmount = timer / 20;
                }
                else
                {
                    // Pay depends on rank, from 100 阅历 at 将士 up to 600 at 元帅.
                    Gamedeploy.Exp += Gamedeploy.m_PointsoldierExp[Gamedeploy.m_Post[Gamedeploy.Prestige]];
                    Pointsoldier_BG.SetActive(false);
                    Pointsoldier_btn.interactable = true;
                    Sentiment_btn.interactable = true;
                    Training_btn.interactable = true;
                    Gamedeploy.SaveData();
                    StopCoroutine("PointsoldierCoutDown");
                    yield break;
                }
            }
             
        }

        /// <summary>
        /// 随机若干点击属性
        /// </summary>
        private int RandomProp(string name)
        {
            int result = 0;
            // Each case spends only when 阅历 covers that rank's price in m_Study. Random.Range with
            // int bounds excludes the upper one, so gains are 1–5 at 将士, 5–10 at 校尉, 15–20 at 将军
            // and 20–30 at 元帅. A name that matches no case, or too little 阅历, gives 0 with nothing
            // spent.
            switch (name)
            {
                case "将士":
                    if (Gamedeploy.Exp >= Gamedeploy.m_Study[name])
                    {
                        result = Random.Range(1, 6);
                        Gamedeploy.Exp -= Gamedeploy.m_Study[name];
                        // Saves right away; the clicking handler saves again after adding the
                        // gain.
                        Gamedeploy.SaveData();
                        return result;
                    }
                    break;
                case "校尉":
                    if (Gamedeploy.Exp >= Gamedeploy.m_Study[name])
                    {
                        result = Random.Range(5, 11);
                        Gamedeploy.Exp -= Gamedeploy.m_Study[name];
                        Gamedeploy.SaveData();
                        return result;
                    }
                    break;
                case "将军":
                    if (Gamedeploy.Exp >= Gamedeploy.m_Study[name])
                    {
                        result = Random.Range(15, 21);
                        Gamedeploy.Exp -= Gamedeploy.m_Study[name];
                        Gamedeploy.SaveData();
                        return result;
                    }
                    break;
                case "元帅":
                    if (Gamedeploy.Exp >= Gamedeploy.m_Study[name])
                    {
                        result = Random.Range(20, 31);
                        Gamedeploy.Exp -= Gamedeploy.m_Study[name];
                        Gamedeploy.SaveData();
                        return result;
                    }
                    break;
            }
            return result;
        }

    }

}
