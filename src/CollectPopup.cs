/*
 * Lists each collection category as a stacked cell showing collected over total, and opens
 * CollectDetailPopup behind a dimming fade when a cell is pressed. PreInit builds the cells once
 * and pre-initialises the detail popup. ShowPopup and SetTexts refresh names and counts from the
 * saved data, clamped to each category's size. The cell list, the category list and the saved list
 * are matched by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CollectPopup : BasePopup {


    [SerializeField]  private CollectCell collectCellPrefab;
    [SerializeField]  private RectTransform collectCellParent;

    
    [SerializeField]  private Sprite[] collectIcons;
    [SerializeField]  private Sprite[] grayCollectIcons;

    [SerializeField]  private Image dimming;
    [SerializeField]  private CollectDetailPopup detailPopup;

    private List<CollectCell> collectCellList;


    public override void PreInit() {
        base.PreInit();
        
        detailPopup.PreInit();

        InitCells();
    }
    public override void SetTexts() {
        List<Category> all = Singleton<CollectingManager>.Instance.currCollectList;
        for (int i = 0; i < collectCellList.Count; i++) {

            int countOfCategory = Singleton<CollectingManager>.Instance.currCollectList[i].elementList.Count;
            collectCellList[i].SetCollectText(all[i].name,
              Mathf.Clamp(Singleton<PlayerPrefsManager>.Instance.GetCollecting()[i].elementList.Count,0,countOfCategory),all[i].elementList.Count);
        }
    }

    /// <summary>
    /// Cells are placed 135 units apart from Y 0 downward, and the content is sized at 135 per
    /// category so that every cell fits.
    /// </summary>
    private void InitCells() {
        collectCellList = new List<CollectCell>();


        List<Category> all = Singleton<CollectingManager>.Instance.currCollectList;

        int currPosY = 0;
        int marginY = 135;

        collectCellParent.sizeDelta = new Vector2(0, 135*all.Count);
        
        for (int i = 0; i < all.Count ; i++) {
            var cell = Instantiate(collectCellPrefab, collectCellParent);
            int countOfCategory = Singleton<CollectingManager>.Instance.currCollectList[i].elementList.Count;
            // Icons are picked by category index, so both icon arrays need at least as many
            // entries as there are categories.
            cell.InitCollectCell(collectIcons[i],grayCollectIcons[i],all[i].name,
                Mathf.Clamp(Singleton<PlayerPrefsManager>.Instance.GetCollecting()[i].elementList.Count, 0, countOfCategory)
                ,all[i].elementList.Count);

            cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,currPosY);

            // A per-iteration copy; without it the lambda would capture the shared loop variable,
            // and every button would pass all.Count.
            int temp = i;
            cell.GetButton().onClick.AddListener(()=>{
                OnPressedSeeMore(temp);
            });

            currPosY -= marginY;
            collectCellList.Add(cell);
        }
    }

    public override void ShowPopup() {
        base.ShowPopup();
        // The list scrolls back to the top on each show.
        collectCellParent.anchoredPosition = Vector2.zero;


        List<Category> saveData = Singleton<PlayerPrefsManager>.Instance.GetCollecting();
        List<Category> all = Singleton<CollectingManager>.Instance.currCollectList;
        for (int i = 0; i < collectCellList.Count; i++) {
            collectCellList[i].UpdateCollectCell(Mathf.Clamp(saveData[i].elementList.Count , 0, all[i].elementList.Count),
                all[i].elementList.Count);
        }
    }

    public void OnPressedSeeMore(int categoryIdx) {
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch);
        SetDimmingImage(true);

        
        int countOfCategory = Singleton<CollectingManager>.Instance.currCollectList[categoryIdx].elementList.Count;
        int currCollectOfCategory = Mathf.Clamp(Singleton<PlayerPrefsManager>.Instance.GetCollecting()[categoryIdx].elementList.Count,0, countOfCategory);
        
        // The detail popup gets the colored icon only when every word of the category is
        // collected; otherwise it gets the gray icon.
        detailPopup.ShowCollectDetailPouup(categoryIdx,
            (currCollectOfCategory == countOfCategory) ? collectIcons[categoryIdx] : grayCollectIcons[categoryIdx]
            , countOfCategory,
            collectCellList[categoryIdx].GetCountString(),
            Singleton<CollectingManager>.Instance.GetAllWordByIdx(categoryIdx));
    }

    private void SetDimmingImage(bool isEnable, float duration = 0.15f) {
        dimming.gameObject.SetActive(isEnable);

        // Stops a fade still running from an earlier press before a new fade starts. Turning
        // dimming off only deactivates the image.
        StopAllCoroutines();

        if (isEnable) {
            StartCoroutine(Fading(Color.clear, new Color(0, 0, 0, 0.5f), duration));
        }
    }

    /// <summary>
    /// Lerps the dimming color over time seconds. Color.Lerp clamps its factor, so the last frame
    /// lands exactly on endColor.
    /// </summary>
    private IEnumerator Fading(Color startColor, Color endColor, float time) {
        float currTime = 0f;

        while (currTime < time) {
            currTime += Time.deltaTime;
            dimming.color = Color.Lerp(startColor, endColor, currTime / time);
            yield return null;
        }

    }

    /// <summary>
    /// Closes the detail popup and its dimming together.
    /// </summary>
    public void OnPresssDimming() {
        SetDimmingImage(false);
        detailPopup.HidePopup();
    }
}
