/*
 * Handles dragging an item between slots, with the outcome chosen by tags on the drop target. Each
 * slot's tag holds the level name of what it contains, and zero means empty. Dropping onto a
 * same-level item in another slot merges both into the next level, dropping onto an empty slot
 * moves the item, and dropping onto a sell slot turns it into silver through Synthesis. The static
 * events pass the dragged item's sprite to any listener.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Meldedex
{
    public delegate void ActiveImage(Sprite sprite);
    /// <summary>
    /// 道具拖拽
    /// </summary>
    public class PropDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Every PropDrag overwrites this in Awake, so it holds the last one awakened.
        /// </summary>
        public static PropDrag Instance;
        #region 创建开始拖拽事件
        public static event ActiveImage onBeginDrag;
        #endregion

        #region 创建拖拽事件
        public static event ActiveImage onDrag;
        #endregion

        #region 创建结束拖拽事件
        public static event ActiveImage onEndDrag;
        #endregion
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
            
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (onBeginDrag != null)
            {
                onBeginDrag(transform.GetComponent<Image>().sprite);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (onDrag != null)
            {
                onDrag(transform.GetComponent<Image>().sprite);
            }

        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // pointerEnter is the object under the pointer on release; it is null where nothing
            // lies under the pointer, and then the item stays where it was.
            GameObject pos = eventData.pointerEnter;
            // A target with this item's tag holds an item of the same level; merging two level-3
            // items gives level 4.
            if (pos != null && pos.tag == transform.tag && pos.transform.parent.name != transform.parent.name)
            {
                if(pos.transform.GetChild(0) != null)
                {
                    int currentlevel = ReturnLevel(transform.parent.tag) + 1;

                    // Past level 8 the method returns before any tag changes or the onEndDrag
                    // event, so both items stay as they were.
                    if(currentlevel > 8)
                    {
                        return;
                    }
                    pos.transform.GetChild(0).GetComponent<Text>().text = "Lv:" + currentlevel;

                    Synthesis.Instance.ChangeHourSilver(currentlevel);
                }

                m_LevelType levelType =(m_LevelType) (ReturnLevel(transform.parent.tag) + 1);

                pos.tag = levelType.ToString();
                pos.transform.parent.tag = levelType.ToString();

                // The source slot is marked empty because this item is used up by the merge.
                transform.parent.tag = m_LevelType.zero.ToString();


                // Destroy takes effect at the end of the frame, so the checks below still run; the
                // target now carries a level tag, so they do not match.
                Destroy(this.gameObject);
            }

            if (pos != null && pos.tag == m_LevelType.zero.ToString())
            {
                // The level moves with the item: the new slot takes the old slot's tag and the old
                // slot becomes zero.
                string parenttag = transform.parent.tag;
                transform.parent.tag= m_LevelType.zero.ToString();

                this.transform.SetParent(pos.transform);
                this.transform.localPosition = Vector3.zero;
                this.transform.localScale = Vector3.one;
                pos.tag = parenttag;
            }

            if (pos != null && pos.tag == "sell")
            {
                int level= ReturnLevel(transform.tag);
                // The price comes from m_sellprice by level; for example, level 1 sells for 5 and
                // level 8 for 300.
                Synthesis.Instance.Addsilver(Gamedeploy.m_sellprice[level-1]);
                transform.parent.tag = m_LevelType.zero.ToString();
                Destroy(this.gameObject);
            }

            if (onEndDrag != null)
            {
                onEndDrag(transform.GetComponent<Image>().sprite);
            }
        }

        /// <summary>
        /// Maps the tag names zero to eight onto 0–8; any other tag gives 100.
        /// </summary>
        public int ReturnLevel(string m_Tag)
        {
            switch (m_Tag)
            {
                case "zero":
                    return 0;
                case "one":
                    return 1;
                case "two":
                    return 2;
                case "three":
                    return 3;
                case "four":
                    return 4;
                case "five":
                    return 5;
                case "six":
                    return 6;
                case "seven":
                    return 7;
                case "eight":
                    return 8;
            }
            return 100;
        }

    }

}
