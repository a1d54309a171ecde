/*
 * Lays out a centered row of pooled AnswerCell objects, one per letter of an answer, and every
 * cell starts closed. Callers set the row up with InitAnswerCell and read cells back by index or
 * through cellList. ReleaseAnswerCell hands the cells back to the pool before the next setup.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnswerCellRoot : MonoBehaviour
{
    [SerializeField] float space;
    [SerializeField] AnswerCell cellPrefab;
    
    ObjectPool<AnswerCell> cellPool;
    
    public List<AnswerCell> cellList { get; private set; }
    public string myAnswer { get; private set; }
    public float rootWidth { get; private set; }
    
    bool[] isAnswerCellsUsed;

    private void Awake()
    {
        cellPool = new ObjectPool<AnswerCell>(cellPrefab, "cell", this.transform, 3, 3);
        cellList = new List<AnswerCell>();
    }
    
    public void InitAnswerCell(int count, string answer, Vector2 pos, float scaler, bool ignorePosBySclaer = false)
    {
        // Clearing only forgets the cells; ReleaseAnswerCell is what pushes them back into the
        // pool.
        cellList.Clear();
        
        this.transform.localScale = new Vector3(scaler, scaler, scaler);
        if (!ignorePosBySclaer)
        {
            this.transform.localPosition = new Vector2(pos.x * scaler, pos.y);
        }
        else
        {
            this.transform.localPosition = new Vector2(pos.x, pos.y);
        }

        // The width spans the first cell's 65 units plus the spacing between cell centers, so
        // count 4 with space 72 gives 65 + 72 * 3 = 281.
        rootWidth = 65f + space * (count - 1);
        GetComponent<RectTransform>().sizeDelta = new Vector2(rootWidth, 65f);

        myAnswer = answer;
        isAnswerCellsUsed = new bool[count];

        // This offset centers the row on x = 0: count 4 with space 72 gives -108, so the cells sit
        // at -108, -36, 36 and 108.
        float defaultX = -space * (count * 0.5f - 0.5f);

        for (int i = 0; i < count; i++)
        {
            var cell = cellPool.Pop();
            cell.transform.localScale = Vector3.one;
            cell.transform.localPosition = new Vector2(defaultX + (space * i), 0);

            // answer needs at least count characters; each cell gets one character and starts
            // closed.
            cell.InitAnswerCell(answer[i].ToString(), false);
            
            isAnswerCellsUsed[i] = false;
            cellList.Add(cell);
        }
    }

    public float GetSpace()
    {
        return space;
    }

    public void ReleaseAnswerCell()
    {
        for (int i = 0; i < cellList.Count; i++)
        {
            cellList[i].ReleaseAnswerCell();
            cellPool.Push(cellList[i]);
        }
        cellList.Clear();
    }

    public int GetCellCount()
    {
        return cellList.Count;
    }

    public void ClearIsOnExampleBlock()
    {
        for (int i = 0; i < cellList.Count; i++)
        {
            cellList[i].isOnExampleBlock = false;
        }
    }

    /// <summary>
    /// Returns the world position, not the local one used during layout.
    /// </summary>
    public Vector2 GetPositionFromIndex(int idx)
    {
        return cellList[idx].transform.position;
    }

    public void ChangeColorBg(Color bgColor)
    {
        for(int i = 0; i < cellList.Count; i++)
        {
            cellList[i].SetBgColor(bgColor, 0f);
        }
    }
}
