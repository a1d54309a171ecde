/*
 * Drives one letter tile of the solving area. The tile grows in from zero scale and reacts to
 * press and drag-enter input by handing itself to SolvingArea.PressedCheckTextBlock, then plays a
 * correct, wrong or fly-to-cell effect. isUsed marks a tile taken by the current press, isDone
 * marks a tile locked as answered, and isShaking blocks input until OnWrongEffectEnd runs. Scale
 * tweens carry oriPos as their DOTween id, so each new scale change first completes the previous
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ExampleBlock : TextBlock
{
    [SerializeField] private Shadow shadow;
    [SerializeField] private Transform rayTouch;
    [SerializeField] private ParticleSystem particle;
    [SerializeField] private Animator ani;

    private SolvingArea solvingArea;

    // UI variables
    private Vector2 oriPos;

    // state variables
    public Pos2 myPos { get; private set; }
    public bool isUsed { get; private set; }
    public bool isDone { get; private set; }

    /// <summary>
    /// Set by a wrong answer and cleared only in OnWrongEffectEnd; while true, both input callbacks
    /// ignore the tile.
    /// </summary>
    private bool isShaking;

    // animation variables
    private Coroutine scaleCo;
    private Coroutine shakeCo;
    private Coroutine moveCo;

    // user variables
    private float smallScaler;

    // cache components
    private RectTransform rectTrs;

    #region init

    public void InitExampleBlock(string word, int width, Pos2 pos, Vector2 oriPos, SolvingArea parent, float scaler)
    {
        // common
        InitTextBlock(word);
        rectTrs = GetComponent<RectTransform>();

        // init scale
        this.transform.localScale = Vector3.zero;

        // init pos
        this.transform.localPosition = oriPos;

        // init variables
        this.oriPos = oriPos;
        this.smallScaler = scaler;
        myPos = pos;
        solvingArea = parent;
        isUsed = false;
        isDone = false;

        // init shadow
        shadow.effectColor = GameColor.GetCurrTheme().boxDropShadow;
        // init size
        RectTransform[] allTrs = GetComponentsInChildren<RectTransform>(true); // contains owner
        // Text children get a square 80% of width and all other transforms the full width, so a
        // root without Text gets sizeDelta.x equal to width, which UnPressBlockEffect divides
        // into. Example: width 100 gives text 80x80, and in English the text moves to y =
        // -(100/25) - 4 = -8.
        for(int i = 0; i < allTrs.Length; i++)
        {
            if(allTrs[i].GetComponent<Text>() != null)
            {
                allTrs[i].sizeDelta = new Vector2(width * 0.8f, width * 0.8f);
                if(Singleton<CountryManager>.Instance.currCountryType == CountryType.English)
                {
                    allTrs[i].localPosition = new Vector2(0f, - (width / 25f) - 4f);
                }
            }
            else
            {
                allTrs[i].sizeDelta = new Vector2(width, width);
            }
        }

        // set scale
        SetScale(1f, 0.2f);
    }
    #endregion

    #region set block effect
    public void PressBlockEffect()
    {
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.CardTouch);
        
        // Marks the tile as taken, so OnEnterBlock skips it for the rest of this press.
        isUsed = true;

        SetBlockAndTextColor(GameColor.GetCurrTheme().card, Color.white);
        shadow.enabled = false;

        SetScale(0.9f, 0.1f);
    }

    public void UnPressBlockEffect(bool isAnswer)
    {
        if(isAnswer)
        {
            // check done
            isDone = true;

            // Completing the running scale tween first keeps it from overwriting the fixed scale
            // set next. Example: sizeDelta.x 130 and smallScaler 0.8 give 65/130 * 0.8 = 0.4.
            DOTween.Complete(oriPos);

            float size = 65f / rectTrs.sizeDelta.x;
            transform.localScale = new Vector2(size * smallScaler, size * smallScaler);

            // block, text
            SetBlockAndTextColor(Color.white, Color.black);
        }
        else
        {
            // A wrong answer frees the tile for a later press, but isShaking keeps it locked until
            // the shake ends.
            ani.Play("Shake");
            isShaking = true;

            // check not pressed state
            isUsed = false;
        }
    }

    public void ResetExampleBlock()
    {
        this.transform.localPosition = oriPos;
        // Starts from zero so the SetScale below grows it back in; ReleaseExampleBlock instead
        // sets full scale and colors at once, without tweens.
        this.transform.localScale = Vector2.zero;
        shadow.enabled = true;
        particle.gameObject.SetActive(false);
        isUsed = false;
        isDone = false;

        // set color
        SetBlockAndTextColor(Color.white, Color.black);

        SetScale(1f, 0.2f);
    }

    public void MoveToAnswerCell(Vector2 endPos)
    {
        isUsed = true;
        // Flagged done before the tween starts, so input is ignored during the 0.45 s flight.
        // SetAsLastSibling draws it above its siblings while it moves, and DOMove works in world
        // space, so endPos must be a world position.
        isDone = true;

        // lock
        this.transform.SetAsLastSibling();

        // move
        transform.DOMove(endPos, 0.45f)
            .SetEase(Ease.OutQuad)
            .OnComplete(MoveDone);
    }

    private void MoveDone()
    {
        // The particles appear only once the move tween finishes.
        particle.gameObject.SetActive(true);
    }

    public void OnWrongEffectEnd()
    {
        // init
        isShaking = false;
        shadow.enabled = true;

        // set color
        SetBlockAndTextColor(Color.white, Color.black);

        // set scale
        SetScale(1f, 0.1f);
    }
    #endregion

    #region re init
    public void ReleaseExampleBlock() // corresponding init block
    {
        this.transform.localPosition = oriPos;
        this.transform.localScale = Vector2.one;
        shadow.enabled = true;
        particle.gameObject.SetActive(false);
        isUsed = false;
        isDone = false;
        blockBG.color = Color.white;
        textObj.color = Color.black;
    }
    
    #region set value
    public void SetRayTouchArea(float scaler)
    {
        rayTouch.localScale = new Vector2(scaler, scaler);
    }

    public void SetBlockAndTextColor(Color block, Color text, float time = 0.2f)
    {
        SetBgColor(block, time);
        SetTextColor(text, time);
    }
    #endregion
    #endregion

    #region event callback
    public void OnPressedBlock()
    {
        if(!Singleton<InGameController>.Instance.isPlaying)
            return;
        
        if(solvingArea.isPressed || isDone || isShaking)
            return;

        solvingArea.SetIsPressed(true);
        solvingArea.PressedCheckTextBlock(this);
    }

    public void OnEnterBlock()
    {
        if(!Singleton<InGameController>.Instance.isPlaying)
            return;
        
        // check isUsed, except start block from first click, check duplicate in solving area
        if(isUsed || isDone || !solvingArea.isPressed || isShaking)
            return;

        // Continues a press begun in OnPressedBlock, skipping tiles already marked used so the
        // same tile is not added twice.
        solvingArea.PressedCheckTextBlock(this);
    }
    #endregion

    // animation
    private void SetScale(float endScale, float time = 0.2f)
    {
        // The shared id lets Complete jump any earlier scale tween of this tile to its end before
        // the new one starts.
        DOTween.Complete(oriPos); // set scale uses scale id
        transform.DOScale(new Vector2(endScale, endScale), time).SetId<Tweener>(oriPos);
    }

    public void OnScaleUpAndDown()
    {
        ani.Play("ScaleUpAndDown");
    }
}
