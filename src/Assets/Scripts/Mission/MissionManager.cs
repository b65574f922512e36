/*
 * Creates a mission from its prefab in the missions bundle under UIRoot and tracks it as
 * m_MissionNow. Only one is tracked at a time, so callers unload the old one first, as
 * GameManager.StartMission does.
 */
using UnityEngine;

namespace Takeout2
{
    /// <summary>
    /// 加载和卸载关卡
    /// </summary>
    public class MissionManager : MonoBehaviour
    {
        public static MissionManager Instance;

        public MissionBase m_MissionNow;

        private void Awake()
        {
            Instance = this;
        }

        #region 关卡
        public void LoadMission(MissionName name)
        {
            // The bundle asset name is the enum member's name, so MissionName.Mission25 loads the
            // prefab named Mission25.
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.missions, name.ToString());
            if (prefab == null)
            {
                Debug.Log("Mission " + name + " is not in this build");
                return;
            }
            GameObject mission = Instantiate(prefab, UIRoot.Instance.transform);
            mission.name = name.ToString();
            m_MissionNow = mission.GetComponent<MissionBase>();
            m_MissionNow.m_MissionName = name;
        }

        public void UnloadMission()
        {
            if (m_MissionNow == null)
            {
                return;
            }
            // Destroy takes effect only at the end of the frame, so deactivating first hides the
            // mission and stops its updates immediately.
            m_MissionNow.gameObject.SetActive(false);
            Destroy(m_MissionNow.gameObject);
            m_MissionNow = null;
        }
        #endregion
    }
}
