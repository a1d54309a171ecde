/*
 * When GameUtil.IsIphoneX returns true, moves this RectTransform's anchored position once in
 * Awake: down by the margin for top-stretched elements, up for bottom-stretched ones.
 */
using UnityEngine;

public class SafeAreaSetter : MonoBehaviour
{
    [SerializeField] private bool isTopStretch;
    [SerializeField] private bool isBottomStretch;
    [SerializeField] private float _margin = 70.0f;
    
   void Awake()
   {
       if (GameUtil.IsIphoneX())
       {
           RectTransform canvasRect = this.transform.GetComponent<RectTransform>();
           Vector2 pos = canvasRect.anchoredPosition;
           // If both flags are set, only the top shift applies; with neither set, the position is
           // written back unchanged.
           if (isTopStretch)
           {
               pos.y -= _margin;
           }
           else if(isBottomStretch)
           {
               pos.y += _margin; 
           }

           canvasRect.anchoredPosition = pos;
       }
   }
}
