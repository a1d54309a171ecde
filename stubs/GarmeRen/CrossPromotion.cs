// Stands in for the GarmeRen cross-promotion package: lets its callers run and promotes nothing.
using System.Collections;
using UnityEngine;

namespace GarmeRen
{
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }

    public class CrossPromotionManager_new : Singleton<CrossPromotionManager_new>
    {
        public IEnumerator InitCrossPromotionMgr()
        {
            yield break;
        }

        public void SetNewBanner(CrossBanner banner) { }
        public void SetNewIntersitial(CrossIntersitial intersitial) { }
    }

    public class CrossBanner : MonoBehaviour
    {
        public void SetPrePosition() { }

        public IEnumerator ShowBanner()
        {
            yield break;
        }
    }

    public class CrossIntersitial : MonoBehaviour
    {
        public void ShowIntersitial() { }
    }
}
