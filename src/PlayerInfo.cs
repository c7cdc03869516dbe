using UnityEngine;
using UnityEngine.UI;
namespace Meldedex
{
    /// <summary>
    /// 玩家的个人信息（官阶、白银）
    /// </summary>
    public class PlayerInfo : MonoBehaviour
    {
        public static PlayerInfo Instance;
        /// <summary>
        /// 显示玩家官阶
        /// </summary>
        public Text PostText;
        /// <summary>
        /// 显示玩家白银数值
        /// </summary>
        public Text SilverText;
        /// <summary>
        /// 显示玩家阅历
        /// </summary>
        public Text Exp;

        private void Awake()
        {
            Instance = this;
        }
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            // Refreshed every frame, so any change to Gamedeploy appears without explicit
            // notification.
            Change();
        }

        public void Change()
        {
            // Prestige must stay in 0..3, or this throws every frame.
            PostText.text = Gamedeploy.m_Post[Gamedeploy.Prestige];
            SilverText.text = Gamedeploy.Silver.ToString();
            Exp.text = Gamedeploy.Exp.ToString();
        }
    }
}
