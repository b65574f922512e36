/*
 * Keeps the current level's items as Image children of this window. They are created at runtime,
 * tracked in m_Items and keyed by their GameObject name. At most one item is selected at a time:
 * its name is held in m_SelectName and it is drawn at 1.2 scale. Selecting, using, unselecting and
 * deleting all find items by name and go through ClearSelect, which puts the scale back before
 * forgetting the name. The window also carries a skip offer: ShowSkip stores a price, an ID and a
 * callback, and Btn_Skip pays, or opens the store, before hiding the offer and running the
 * callback. ClearItems empties the bag and withdraws the offer for a new round.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
    /// <summary>
    /// 背包：当前关卡的道具, 选中的道具, 跳过
    /// </summary>
    public class Window_Bag : WindowBase
    {
        #region Fields
        public RectTransform BagBg;
        public Text m_GoldText;

        //道具: 背包的子物体, 名字即道具名
        private List<GameObject> m_Items = new List<GameObject>();
        /// <summary>
        /// Null when nothing is selected; otherwise the key used to find the selected GameObject in
        /// m_Items.
        /// </summary>
        private string m_SelectName;

        private GameObject m_SkipPanel;
        private Text m_SkipText;
        /// <summary>
        /// Gold price of the current offer, charged only when m_SkipID is not marked as bought.
        /// </summary>
        private int m_SkipConsume;
        private string m_SkipID;
        /// <summary>
        /// Btn_Skip treats null as "no offer"; HideSkip resets it.
        /// </summary>
        private Action m_OnSkip;
        #endregion

        #region Unity Methods
        void Awake()
        {
            // Requires a child named SkipPanel that holds the offer's Text on the same object; the
            // panel starts hidden.
            m_SkipPanel = transform.Find("SkipPanel").gameObject;
            m_SkipText = m_SkipPanel.GetComponent<Text>();
            m_SkipPanel.SetActive(false);
        }
        #endregion

        #region Public Methods
        public override void Open()
        {
            base.Open();
            // Gold may have changed while the bag was closed, so the label is refreshed on every
            // open.
            RefreshGoldCount();
        }

        /// <summary>
        /// 获得道具, isFadeIn 为 false 时立即显示 (关卡开始时的道具)
        /// </summary>
        public void GetItem(ItemInfo info, bool isFadeIn = true)
        {
            // Names are unique in the bag: null info, or an item whose name is already present, is
            // ignored.
            if (info == null || ConatinsItem(info.Name))
            {
                return;
            }
            // This GameObject name is the item's key for FindItem, selection and deletion.
            GameObject item = new GameObject(info.Name);
            // Passing false keeps the given local values instead of preserving the world position,
            // as UI children need.
            item.transform.SetParent(transform, false);
            Image image = item.AddComponent<Image>();
            image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.takeout2textures, info.SpriteName);
            if (isFadeIn)
            {
                // Starts fully transparent and fades to alpha 1 over 0.3 s; without the fade, the
                // image shows at once.
                Color color = image.color;
                color.a = 0;
                image.color = color;
                image.DOFade(1, 0.3f);
            }
            m_Items.Add(item);
            Debug.Log("Bag: get " + info.Name);
        }

        /// <summary>
        /// 弹出获得道具, unSelect 为 true 时先取消当前选中
        /// </summary>
        public void PopAddItem(string itemName, bool isFadeIn = false, bool unSelect = false)
        {
            // A null lookup result reaches GetItem, which ignores it.
            PopAddItem(GameDataManager.GetItemInfo(itemName), isFadeIn, unSelect);
        }

        public void PopAddItem(ItemInfo info, bool isFadeIn = false, bool unSelect = false)
        {
            // This only clears the old selection; the added item is not selected.
            if (unSelect)
            {
                UnSelect();
            }
            GetItem(info, isFadeIn);
        }

        public bool ConatinsItem(string itemName)
        {
            return FindItem(itemName) != null;
        }

        public bool IsSelect(string itemName)
        {
            // A null selection never matches, even when itemName is null as well.
            return m_SelectName != null && m_SelectName == itemName;
        }

        /// <summary>
        /// 使用选中的道具：取消选中, remove 为 true 时从背包移除
        /// </summary>
        public void UseItem(bool remove = false)
        {
            if (m_SelectName == null)
            {
                return;
            }
            // The name is copied because ClearSelect resets m_SelectName, and it is still needed
            // for the log and the deletion.
            string itemName = m_SelectName;
            ClearSelect();
            Debug.Log("Bag: use " + itemName);
            if (remove)
            {
                DeleteItem(itemName);
            }
        }

        public void DeleteItem(string itemName)
        {
            GameObject item = FindItem(itemName);
            if (item == null)
            {
                return;
            }
            // The selection is cleared while the item is still in m_Items, so ClearSelect can
            // still find it and reset its scale.
            if (IsSelect(itemName))
            {
                ClearSelect();
            }
            m_Items.Remove(item);
            // Unity defers Destroy to the end of the frame, so deactivating hides the item now.
            item.SetActive(false);
            Destroy(item);
            Debug.Log("Bag: delete " + itemName);
        }

        public void UnSelect()
        {
            if (m_SelectName == null)
            {
                return;
            }
            Debug.Log("Bag: unselect " + m_SelectName);
            ClearSelect();
        }

        /// <summary>
        /// 清空背包 (开始新的一局)
        /// </summary>
        public void ClearItems()
        {
            // The selection is dropped without resetting the scale, because every item is
            // destroyed below.
            m_SelectName = null;
            for (int i = 0; i < m_Items.Count; i++)
            {
                m_Items[i].SetActive(false);
                Destroy(m_Items[i]);
            }
            m_Items.Clear();
            // A new round also withdraws any pending skip offer and its callback.
            HideSkip();
        }

        public void RefreshGoldCount()
        {
            m_GoldText.text = GameDataManager.Gold.ToString();
        }

        /// <summary>
        /// 显示跳过: 花 consume 金币执行 onSkip (已买过 skipID 的不再花钱)
        /// </summary>
        public void ShowSkip(int consume, string skipID, Action onSkip)
        {
            m_SkipConsume = consume;
            m_SkipID = skipID;
            m_OnSkip = onSkip;
            // The localized text is used as a format string, with the price as argument 0.
            m_SkipText.text = string.Format(LanguageManager.Instance.GetText("UI_SkipOffer"), consume);
            m_SkipPanel.SetActive(true);
            Debug.Log("Bag: skip offer " + consume);
        }

        public void HideSkip()
        {
            m_OnSkip = null;
            m_SkipPanel.SetActive(false);
        }
        #endregion

        #region Buttons
        /// <summary>
        /// 点选道具, 再点一次取消选中
        /// </summary>
        public void Btn_SelectItem(string itemName)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            GameObject item = FindItem(itemName);
            if (item == null)
            {
                Debug.Log("Bag: no " + itemName);
                return;
            }
            // Tapping the selected item again toggles it off.
            if (IsSelect(itemName))
            {
                UnSelect();
                return;
            }
            // The previous selection returns to normal scale before the new item is marked by
            // scaling it to 1.2.
            ClearSelect();
            m_SelectName = itemName;
            item.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            Debug.Log("Bag: select " + itemName);
        }

        public void Btn_Skip()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            if (m_OnSkip == null)
            {
                return;
            }
            // The skip is free only when m_SkipID is non-empty and PlayerPrefs holds the int 1
            // under it. Otherwise it is paid: for example, with 80 gold and a price of 50, Gold
            // becomes 30 and the skip runs; with 30 gold, the store opens instead.
            bool isBought = !string.IsNullOrEmpty(m_SkipID) && PlayerPrefs.GetInt(m_SkipID, 0) == 1;
            if (!isBought)
            {
                if (GameDataManager.Gold < m_SkipConsume)
                {
                    Debug.Log("Bag: skip needs " + m_SkipConsume + " gold, has " + GameDataManager.Gold);
                    // The offer is left showing, so the player can tap Skip again after buying
                    // gold.
                    Window_Store store = WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
                    store.m_CloseCallBack = RefreshGoldCount;
                    return;
                }
                GameDataManager.Gold -= m_SkipConsume;
                RefreshGoldCount();
            }
            Debug.Log("Bag: skip " + m_SkipID);
            // The callback is taken before HideSkip clears it and is run last. A new offer that
            // the callback shows is therefore not hidden.
            Action onSkip = m_OnSkip;
            HideSkip();
            onSkip();
        }

        /// <summary>
        /// 提示按钮
        /// </summary>
        public void Btn_Tips()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // Tips need a current mission; without one, the tap only plays the sound.
            if (MissionManager.Instance.m_MissionNow == null)
            {
                Debug.Log("Bag: no mission for tips");
                return;
            }
            Window_AlreadyBuyTip.OpenWindow();
        }
        #endregion

        #region Private Methods
        private void ClearSelect()
        {
            // With no selection, no item is rescaled and the field simply stays null.
            GameObject item = FindItem(m_SelectName);
            if (item != null)
            {
                item.transform.localScale = Vector3.one;
            }
            m_SelectName = null;
        }

        private GameObject FindItem(string itemName)
        {
            // A linear search in which the first name match wins; GetItem keeps names unique.
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (m_Items[i].name == itemName)
                {
                    return m_Items[i];
                }
            }
            return null;
        }
        #endregion
    }
}
