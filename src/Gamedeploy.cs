using System.Collections.Generic;
using UnityEngine;
namespace Meldedex
{
    public static class Gamedeploy
    {
        /// <summary>
        /// 官阶（将士、校尉、将军、元帅）
        /// </summary>
        public static int Prestige = 0;
        /// <summary>
        /// 白银
        /// </summary>
        public static int Silver = 100;
        /// <summary>
        /// 阅历
        /// </summary>
        public static int Exp = 500;
        /// <summary>
        /// 点兵倒计时
        /// </summary>

        public static float Countdown = 0;
        /// <summary>
        /// 属性（智谋）
        /// </summary>
        public static int Resourceful = 20;
        /// <summary>
        /// 属性（品行)
        /// </summary>
        public static int Character = 20;
        /// <summary>
        /// 属性（德艺）
        /// </summary>
        public static int Deyi = 20;
        /// <summary>
        /// 属性（学识）
        /// </summary>
        public static int Knowledge = 20;
        /// <summary>
        /// 属性（民心）
        /// </summary>
        public static int Popular = 20;

        public static List<string> m_stor = new List<string> { "黄河突发大雨，水位上涨，许多国民无处可去，无家可归，朝廷救济杯水车薪。大量难民涌入长安城内。",
                                                               "长安以南发生大规模蝗虫灾害，农民颗粒无收，朝廷向广大商户募捐灾款",
                                                               "算命先生拦住了你，想给你算上一卦，但是需要给他一点心意",
                                                               "路过书店，有一批质量不错的书籍正在出售。",
                                                               "书院先生前来拜访。希望可以获得一笔资金用于扩充书院购置新书"};
        public static List<string[]> m_select = new List<string[]> { new string[] { "上报朝廷", "救济难民" },
                                                                     new string[]{ "带头捐款", "默然无视" },
                                                                     new string[]{ "算上一卦", "默然无视" },
                                                                     new string[]{ "买下送到书院", "默然无视" },
                                                                     new string[]{ "给予支持", "有事不见" }
        };

        /// <summary>
        /// Rows and columns line up with m_stor and m_select: row is the story index, column 0/1 is
        /// option A/B. The digits in each string are extracted as the amount.
        /// </summary>
        public static List<string[]> m_reward = new List<string[]> { new string[] { "阅历+200点", "民意+10" },
                                                                     new string[] { "民意+10", "民意+0" },
                                                                     new string[] { "阅历+200点", "民意+0" },
                                                                     new string[] { "民意+5", "民意+0" },
                                                                     new string[] { "民意+15", "民意+0" }};

        /// <summary>
        /// Same row/column layout as m_reward. Only entries containing "白银" cost silver; any other
        /// text means the option is free.
        /// </summary>
        public static List<string[]> m_Consume = new List<string[]> { new string[] { "null", "白银-500" },
                                                                      new string[] { "白银-500", "null" },
                                                                      new string[] { "白银-50", "null" },
                                                                      new string[] { "白银-200", "null" },
                                                                      new string[] { "白银-1500", "无" } };

        /// <summary>
        /// Indexed by item level minus one, so level 1 sells for 5 and level 8 for 300.
        /// </summary>
        public static List<int> m_sellprice = new List<int> { 5, 10, 20, 40, 60, 100, 200, 300 };

        /// <summary>
        /// Must have the same count as m_stor and sum to 100, or GetRandomIndex can return an index
        /// that has no story.
        /// </summary>
        public static List<int> m_Probability = new List<int> { 20, 20, 15, 35, 10 };

        public static List<string> m_Post = new List<string> { "将士", "校尉", "将军", "元帅" };

        /// <summary>
        /// Experience paid out per completed muster, keyed by rank name.
        /// </summary>
        public static Dictionary<string, int> m_PointsoldierExp = new Dictionary<string, int>
        { { "将士", 100 }, { "校尉", 200 }, { "将军", 400 }, { "元帅", 600 } };

        /// <summary>
        /// Attribute threshold (and cost) for promotion from each rank. The last rank's 0 is never
        /// used for promotion because the top rank cannot advance.
        /// </summary>
        public static Dictionary<string, int> m_Promotion = new Dictionary<string, int>
        { { "将士", 100 }, { "校尉", 300 }, { "将军", 500 }, { "元帅", 0 } };

        /// <summary>
        /// 阅历 paid for one study click at each rank; RandomProp takes it and the study buttons
        /// show it.
        /// </summary>
        public static Dictionary<string, int> m_Study = new Dictionary<string, int>
        { { "将士", 100 }, { "校尉", 500 }, { "将军", 1000 }, { "元帅", 2000 } };
        /// <summary>
        /// 获取随机数，概率性根据不同的概率结果
        /// </summary>
        public static int GetRandomIndex()
        {
            // Random.Range with int arguments excludes the upper bound, so roll is in 1..100.
            int roll = Random.Range(1, 101);
            int num = 0;
            // Weights are cumulative: 20,40,55,90,100. Because the test is strict "<", roll 1..19
            // gives index 0, 20..39 gives 1, and so on; roll 100 matches no bucket.
            for (int i = 0; i < m_Probability.Count; i++)
            {
                num += m_Probability[i];
                if (roll < num)
                {
                    return i;
                }
            }
            // Fallback for a roll past every bucket (roll 100), which adds to index 0's share.
            return 0;
        }
        /// <summary>
        /// Countdown is not saved, so the muster timer always restarts from its initial value after
        /// a restart.
        /// </summary>
        public static void SaveData()
        {
            PlayerPrefs.SetInt("官阶", Prestige);
            PlayerPrefs.SetInt("白银", Silver);
            PlayerPrefs.SetInt("阅历", Exp);
            PlayerPrefs.SetInt("智谋", Resourceful);
            PlayerPrefs.SetInt("品行", Character);
            PlayerPrefs.SetInt("德艺", Deyi);
            PlayerPrefs.SetInt("学识", Knowledge);
            PlayerPrefs.SetInt("民心", Popular);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// GetInt returns 0 for a missing key, so a missing save resets every value to 0 rather
        /// than to the field defaults.
        /// </summary>
        public static void GetData()
        {
            Prestige = PlayerPrefs.GetInt("官阶");
            Silver = PlayerPrefs.GetInt("白银");
            Exp= PlayerPrefs.GetInt("阅历");
            Resourceful = PlayerPrefs.GetInt("智谋");
            Character = PlayerPrefs.GetInt("品行");
            Deyi = PlayerPrefs.GetInt("德艺");
            Knowledge = PlayerPrefs.GetInt("学识");
            Popular= PlayerPrefs.GetInt("民心");
        }


    }

}
