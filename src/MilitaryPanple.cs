/*
 * Fills the promotion panel each time it is enabled with the current rank, the next rank and each
 * attribute shown against the threshold that ClickPromotion checks for the current rank.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Meldedex
{
    public class MilitaryPanple : MonoBehaviour
    {
        public Text currenttext;
        public Text nexttext;
        public Text[] alltext;
        // Start is called before the first frame update
        void Start()
        {
            
        }

        void OnEnable()
        {
            if(Gamedeploy.Prestige< Gamedeploy.m_Post.Count - 1)
            {
                currenttext.text = Gamedeploy.m_Post[Gamedeploy.Prestige];
                nexttext.text = Gamedeploy.m_Post[Gamedeploy.Prestige+1];
            }
            else
            {
                // At or past the last rank, Prestige is set to the last index and both texts read
                // 元帅.
                Gamedeploy.Prestige = Gamedeploy.m_Post.Count-1;
                currenttext.text = Gamedeploy.m_Post[Gamedeploy.Prestige];
                nexttext.text = Gamedeploy.m_Post[Gamedeploy.Prestige];
            }

            // For example, at 将士 with 20 智谋 this reads 智谋:20/100; at 元帅 the threshold shown is 0.
            alltext[0].text = "智谋:"+Gamedeploy.Resourceful+"/"+ Gamedeploy.m_Promotion[Gamedeploy.m_Post[Gamedeploy.Prestige]];
            alltext[1].text = "品行:"+Gamedeploy.Character+"/" + Gamedeploy.m_Promotion[Gamedeploy.m_Post[Gamedeploy.Prestige]];
            alltext[2].text = "德艺:"+Gamedeploy.Deyi+ "/" + Gamedeploy.m_Promotion[Gamedeploy.m_Post[Gamedeploy.Prestige]];
            alltext[3].text = "学识:"+Gamedeploy.Knowledge+"/" + Gamedeploy.m_Promotion[Gamedeploy.m_Post[Gamedeploy.Prestige]];
            alltext[4].text = "民心:"+Gamedeploy.Popular+"/" + Gamedeploy.m_Promotion[Gamedeploy.m_Post[Gamedeploy.Prestige]];
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
