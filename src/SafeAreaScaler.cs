/*
 * Shrinks this object to 90% scale when GameUtil.IsIphoneX returns true.
 */
using UnityEngine;

public class SafeAreaScaler : MonoBehaviour
{
    private void Awake()
    {
        if (GameUtil.IsIphoneX())
        {
            this.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
    }
}
