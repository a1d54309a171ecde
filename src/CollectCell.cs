/*
 * Shows one collection category row: an icon, the category name in a matching font, and a
 * found/total counter. Once the count reaches the total, the row uses the colored icon at full
 * opacity; otherwise it uses the gray icon at half transparency. InitCollectCell must run first,
 * because it stores both sprites that UpdateCollectCell later swaps between.
 */
using UnityEngine;

using UnityEngine.UI;

public class CollectCell : MonoBehaviour
{
    [SerializeField] private Image iconImg;
    [SerializeField] private Text categoryText;
    [SerializeField] private Text countText;
    [SerializeField] private Button seeMoreButton;
    [SerializeField] private Text seeMoreText;
    [SerializeField] private Image underLine;

    private Sprite openSprite;
    private Sprite closeSprite;

    public void InitCollectCell(Sprite iconSprite, Sprite iconSprite_gray, string category, int currCnt, int totalCnt)
    {
        // Completion means currCnt is at least totalCnt, so 5/5 or 6/5 count as done while 3/5
        // does not.
        bool isCompleted = currCnt >= totalCnt;
        transform.localScale = Vector2.one;
        openSprite = iconSprite;
        closeSprite = iconSprite_gray;

        iconImg.sprite = isCompleted ? openSprite : closeSprite;

        categoryText.font = Singleton<CountryManager>.Instance.GetCurrFont(category);
        categoryText.text = category;

        if (isCompleted)
        {
            iconImg.color = Color.white;
            countText.text = "<color=#FFA912FF>" + currCnt + "/" + totalCnt + "</color>";
        }
        else
        {
            iconImg.color = new Color(1, 1, 1, 0.5f);
            // The incomplete form colors only the found count dark, e.g. 3/5 shows a dark 3
            // followed by an orange /5.
            countText.text = "<color=#3A3A3AFF>" + currCnt + "</color><color=#FFA912FF>/" + totalCnt + "</color>";
        }

        seeMoreText.text = GameUtil.GetTextValue("seeMore", seeMoreText);
        seeMoreButton.GetComponent<Image>().color = GameColor.hexToColor("#ffa912");
        underLine.color = GameColor.hexToColor("#ffa912");
    }

    /// <summary>
    /// Always writes the incomplete two-color counter and leaves the icon sprite and alpha
    /// untouched, even when currCnt equals totalCnt.
    /// </summary>
    public void SetCollectText(string category, int currCnt, int totalCnt)
    {
        categoryText.text = category;
        countText.text = "<color=#3A3A3AFF>" + currCnt + "</color><color=#FFA912FF>/" + totalCnt + "</color>";
    }

    public void UpdateCollectCell(int currCnt, int totalCnt)
    {
        bool isCompleted = currCnt >= totalCnt;

        if (isCompleted)
        {
            iconImg.sprite = openSprite;
            countText.text = "<color=#FFA912FF>" + currCnt + "/" + totalCnt + "</color>";
            iconImg.color = Color.white;
        }
        else
        {
            iconImg.sprite = closeSprite;
            countText.text = "<color=#3A3A3AFF>" + currCnt + "</color><color=#FFA912FF>/" + totalCnt + "</color>";
            iconImg.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
    }

    public Button GetButton()
    {
        return seeMoreButton;
    }

    /// <summary>
    /// Returns the counter text with its color tags included, not just the numbers.
    /// </summary>
    public string GetCountString()
    {
        return countText.text;
    }
}
