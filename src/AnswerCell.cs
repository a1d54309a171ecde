/*
 * Sets up one answer-letter cell on top of TextBlock. A closed cell shows only the theme's box
 * background. An opened one shows its letter on the hint background, and UsedHint turns a closed
 * cell into an opened one.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerCell : TextBlock
{
    string myWord;

    public bool isOpened { get; private set; }
    public bool isOnExampleBlock { get; set; }
    
    public void InitAnswerCell(string word, bool isOpened)
    {
        myText = word;
        isOnExampleBlock = false;
        this.isOpened = isOpened;
        
        // myWord keeps the letter even while the cell is closed, so UsedHint can reveal it later.
        myWord = word;
        SetTextColor(Color.white, 0f);

        if(isOpened)
        {
            SetBgColor(GameColor.GetCurrTheme().ansHint, 0f);
        }
        else
        {
            SetBgColor(GameColor.GetCurrTheme().box, 0f);
        }

        if (isOpened)
        {
            SetText(myWord);
        }
    }

    public void ReleaseAnswerCell()
    {
        ReleaseBlock();
        SetText(string.Empty);
    }

    public void UsedHint()
    {
        SetText(myWord);
        isOpened = true;

        SetBgColor(GameColor.GetCurrTheme().ansHint, 0.2f);
    }
}
