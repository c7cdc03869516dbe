/*
 * Shows the rank and the five attribute values from Gamedeploy when the panel is enabled; they are
 * read only in OnEnable, so changes made while it stays open are not shown.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Meldedex
{
    public class PropPanle : MonoBehaviour
    {
        public Text post;
        public Text[] m_AllText;
        // Start is called before the first frame update
        void Start()
        {
            
        }

        void OnEnable()
        {
            post.text = "官阶：" + Gamedeploy.m_Post[Gamedeploy.Prestige];
            m_AllText[0].text = "智谋:" + Gamedeploy.Resourceful;
            m_AllText[1].text = "品行:" + Gamedeploy.Character;
            m_AllText[2].text = "德艺:" + Gamedeploy.Deyi;
            m_AllText[3].text = "学识:" + Gamedeploy.Knowledge;
            m_AllText[4].text = "民心:" + Gamedeploy.Popular;
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
