/*
 * Turns a horizontal ScrollRect into a paged view: each child of contentRoot is a page, the pages
 * are contentSpace apart, and there is one dot per page. Drag events update currVal, a release
 * picks a page and Update eases the content there, and the listener is told the chosen index.
 * InitSnapScrollView must run first, because it sizes the waypoint and dot arrays.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class SnapScrollView : MonoBehaviour {
    private const int dotSpace = 40;

    [SerializeField]
    private float snapTime;
    [SerializeField]
    private float contentSpace;
    [SerializeField]
    private RectTransform contentRoot;
    [SerializeField]
    private Image dotPrefab;
    [SerializeField]
    private Transform dotsRoot;

    public Color highlightDotColor;
    public Color commonDotColor;

    private float[] wayPoints;
    private Image[] dots;
    private bool isLerping;

    private float currVal;
    private int currIdx;
    private int nextIdx;
    private float contentMaxX;

    private Vector2 contentStartVec;
    private Vector2 contentEndVec;
    private float lerpCurrTime;

    private ISnapListen iListener;

    public void InitSnapScrollView(int startIdx, ISnapListen iListener) {
        var listSize = contentRoot.childCount;

        // With 5 pages and a contentSpace of 600, the content spans 2400 units and the waypoints
        // are 0, 0.25, 0.5, 0.75 and 1.
        contentMaxX = contentSpace * (listSize - 1);


        wayPoints = new float[listSize];
        dots = new Image[listSize];

        this.iListener = iListener;

        //dots
        float startPosX = dotSpace * (listSize * 0.5f - 0.5f) * -1;
        // The dot row is centred on zero, so 5 dots spaced 40 apart run from -80 to 80.
        for (int i = 0; i < listSize; i++) {
            wayPoints[i] = (float)i / (listSize - 1);

            dots[i] = Instantiate(dotPrefab).GetComponent<Image>();
            dots[i].transform.SetParent(dotsRoot);
            dots[i].transform.localScale = Vector3.one;
            dots[i].transform.localPosition = new Vector2(startPosX + dotSpace * i, 0.0f);

            dots[i].color = commonDotColor;
        }

        SetPageForIndex(startIdx);
    }

    public void SetPageForIndex(int idx) {
        if (idx >= dots.Length) {
            Debug.LogError("page is invalid!");
            return;
        }

        // In the 5-page example, page 2 moves the content to x = -2400 * 0.5 = -1200.
        contentRoot.anchoredPosition = new Vector2(contentMaxX * wayPoints[idx] * -1.0f, contentRoot.anchoredPosition.y);

		currIdx = idx;
		nextIdx = idx;

        for (int i = 0; i < dots.Length; i++) {
            if (nextIdx == i) {
                dots[i].color = highlightDotColor;
            } else {
                dots[i].color = commonDotColor;
            }
        }
    }


    private void Update() {
        if (isLerping) {
            LerpToElement();

            if (ShouldStopLerp()) {
                isLerping = false;
                // Lands exactly on the target, because on the last eased frame the normalized time
                // can pass 1.
                contentRoot.anchoredPosition = contentEndVec;
            }
        }
    }

    //drag...
    public void OnValueChanged(Vector2 val) {
        // Compared directly with wayPoints on release, so it is expected on the same 0 to 1 scale.
        currVal = val.x;
    }

    public void OnPressedDown() {
        StopLerping();
    }

    public void OnPressedUp() {
        //idx select...
        int selectIdx = 0;
        // The view stays on the current page only if the drag moved less than 6% of one page; with
        // 5 pages that is 0.25 * 0.06 = 0.015.
        if (Mathf.Abs(wayPoints[currIdx] - currVal) < contentSpace / contentMaxX * 0.06f) {
            selectIdx = currIdx;
        } else {
            // Otherwise the nearest waypoint other than the current one wins, so any larger drag
            // turns the page: from page 2 (0.5), a release at 0.55 picks page 3 (0.75).
            selectIdx = currIdx == 0 ? 1 : 0;
            for (int i = 0; i < wayPoints.Length; i++) {
                if (i == currIdx)
                    continue;
                
                if (Mathf.Abs(wayPoints[i] - currVal) < Mathf.Abs(wayPoints[selectIdx] - currVal))
                    selectIdx = i;
            }
        }

        //next indx, curr indx...
        if (currIdx == selectIdx) {
            // Press-down has already copied nextIdx into currIdx, so after a normal press this
            // swap leaves both indices equal.
            var tmp = nextIdx;
            nextIdx = currIdx;
            currIdx = tmp;
        } else {
            nextIdx = selectIdx;
        }

        //change val by nextIdx
        currVal = wayPoints[selectIdx];
        for (int i = 0; i < dots.Length; i++) {
            if (i == nextIdx) {
                dots[i].color = highlightDotColor;
            } else {
                dots[i].color = commonDotColor;
            }
        }

        if (iListener != null) {
            iListener.OnListen(nextIdx);
        }

        StartLerping();
    }

    private void StartLerping() {
        isLerping = true;
        lerpCurrTime = 0.0f;
        contentStartVec = contentRoot.anchoredPosition;
        // The target x is -contentMaxX times the chosen waypoint; for example, 0.75 gives -1800.
        contentEndVec = new Vector2(contentMaxX * currVal * -1.0f, contentStartVec.y);
    }

    private void LerpToElement() {
        lerpCurrTime += Time.deltaTime;
        var nomalizeTime = lerpCurrTime / snapTime;
        contentRoot.anchoredPosition = EasingUtil.EaseVector2(EasingUtil.smoothstep, contentStartVec, contentEndVec, nomalizeTime);
    }

    private void StopLerping() {
        isLerping = false;
        // currIdx catches up with nextIdx only here, on the next press, not when the lerp ends.
        currIdx = nextIdx;
    }

    private bool ShouldStopLerp() {
        return (lerpCurrTime >= snapTime || !isLerping);
    }
}
