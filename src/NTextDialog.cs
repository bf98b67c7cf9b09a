/*
 * Shows a speaker name and a message in a dialog, revealing the message one character per
 * frame-driven step across a grid of single-character labels. Show clears the previous state,
 * loads the name and text, and picks normal, big or vibrating style from the article's ActEffect.
 * Each Update then advances a fractional counter, refills the labels, and raises OnShownFullText
 * once the counter passes the text length plus a wait margin. EnableBigText switches label sizes
 * and grid layout, and Vibrating shakes the grid horizontally around the layout's base position.
 */
using System.Collections;
using UnityEngine;
using Vapl4b;

/// <summary>台詞を表示するやつ</summary>
public class NTextDialog : MonoBehaviour {

    /// <summary>
    /// Filled lazily by Singleton through FindObjectOfType and reused afterwards.
    /// </summary>
    private static NTextDialog _Instance;

    private string _FullText;

    /// <summary>
    /// Reveal progress in characters, kept fractional so slow speeds still accumulate; it keeps
    /// rising past the text length until it reaches length plus _StreamWait.
    /// </summary>
    private float _StreamCount;
    /// <summary>
    /// One label per character cell, gathered from GridText's children in Initialize; characters
    /// beyond this array's length are never displayed.
    /// </summary>
    private UILabel[] _Characters;

    public UILabel LabelName;
    public UIGrid GridText;
    public UIFont Font;
    public UISprite SpriteBackground;

    /// <summary>
    /// The running hide coroutine; while it is non-null Hide does nothing, and only Clear stops and
    /// resets it.
    /// </summary>
    private IEnumerator _Acting;

    /// <summary>
    /// Extra counter units after the last character before the text counts as fully shown; at the
    /// default speed of 25 per second this is about 0.2 s.
    /// </summary>
    private float _StreamWait = 5;
    private float _StreamSpeed = 25;

    private static readonly int FONT_SIZE_DEFAULT = 24;
    private static readonly int FONT_SIZE_BIG = 36;
    /// <summary>
    /// Labels are drawn at half scale with doubled font size, so normal text uses 24 / 0.5 = 48 and
    /// big text 36 / 0.5 = 72.
    /// </summary>
    private static readonly Vector3 LABEL_SCALE = new Vector3(0.5f, 0.5f, 0.05f);

    private static readonly float VIBRATION_TIME = 0.75f;

    private static readonly int FONT_MAX_PAR_LINE_DEFAULT = 23;
    private static readonly int FONT_MAX_PAR_LINE_BIG = 16;
    private static readonly Vector2 TEXT_SPACING_DEFAULT = new Vector2(-0.5f, 6);
    private static readonly Vector2 TEXT_SPACING_BIG = new Vector2(0, 6);
    private static readonly Vector3 TEXT_POSITION_DEFAULT = new Vector3(-264, 79, 0);
    private static readonly Vector3 TEXT_POSITION_BIG = new Vector3(-267, 64, 0);
    private static readonly Vector2 TEXT_EFFECT_DISTANCE = new Vector2(2, 2);
    private static readonly Vector3 LABEL_NAME_POSITION = new Vector3(-270, 106, 0);
    private static readonly int LABEL_NAME_MAX = 10;

    /// <summary>
    /// Label box size is fontSize times this: 48 * 1.1 = 52.8, truncated to 52.
    /// </summary>
    private static readonly float TEXT_DIMENSIONS_ADJUST = 1.1f;

    private enum FontSize {
        NORMAL,
        BIG,
    }
    private FontSize CurrentFontSize;

    public static NTextDialog Singleton() {
        if (_Instance == null) {
            _Instance = FindObjectOfType<NTextDialog>();
        }
        return _Instance;
    }
    private Vector3 _PositionDialog {
        get { return gameObject.transform.localPosition; }
        set { gameObject.transform.localPosition = value; }
    }
    private Vector3 _PositionGrid {
        get { return GridText.transform.localPosition; }
        set { GridText.transform.localPosition = value; }
    }

    public float StreamWait {
        set { _StreamWait = value; }
    }
    public float StreamSpeed {
        set { _StreamSpeed = value; }
    }

    private void SetTextOption(float speed, float wait, Color color) {
        _StreamSpeed = speed;
        _StreamWait = wait;
        SetBackgroundColor(color);
    }

    void Start() {
        Singleton();

        Initialize();
        StartCoroutine(WaitingStart());
    }
    /// <summary>
    /// Keeps the dialog at zero scale until StoryHandler exists, then restores the scale and
    /// deactivates it until Show is called.
    /// </summary>
    private IEnumerator WaitingStart() {
        gameObject.transform.localScale = Vector3.zero;
        while (StoryHandler.Singleton() == null) {
            yield return null;
        }
        gameObject.transform.localScale = Vector3.one;

        HideSoon();
    }

    /// <summary>StartとAwakeに依存しない場所で初期化を行う</summary>
    private void Initialize() {

        _Characters = GridText.gameObject.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < _Characters.Length; i++) {
            _Characters[i].bitmapFont = Font;
        }
        // Forced, because CurrentFontSize already defaults to NORMAL and the layout would
        // otherwise be skipped.
        EnableBigText(FontSize.NORMAL, true);

        // 名前用
        LabelName.bitmapFont = Font;
        // Name box holds LABEL_NAME_MAX characters: 48 * 1.1 * 10 = 528 wide and 52 high.
        LabelName.fontSize = (int)(FONT_SIZE_DEFAULT / LABEL_SCALE.x);
        LabelName.transform.localScale = LABEL_SCALE;
        LabelName.SetDimensions(
            (int)(LabelName.fontSize * TEXT_DIMENSIONS_ADJUST * LABEL_NAME_MAX),
            (int)(LabelName.fontSize * TEXT_DIMENSIONS_ADJUST));
        LabelName.effectStyle = UILabel.Effect.Outline8;
        LabelName.transform.localPosition = LABEL_NAME_POSITION;

    }

    public void Clear() {
        for (int i = 0; i < _Characters.Length; i++) {
            _Characters[i].text = string.Empty;
            _Characters[i].color = Color.white;
        }
        _FullText = string.Empty;

        _StreamCount = 0;
        if (_Acting != null) {
            StopCoroutine(_Acting);
        }
        _Acting = null;
    }

    public void Show(ArticleText t) {
        // Stops any pending hide and zeroes progress before the new article is loaded or a null
        // one is hidden.
        Clear();

        if (t == null) {
            Hide();
            return;
        }

        LabelName.text = t.Speaker;
        _FullText = t.Message;
        gameObject.SetActive(true);

        bool isVibration = false;
        FontSize fs = FontSize.NORMAL;
        // Only the single effect returned by Search is used, so vibration and big text never apply
        // together.
        ActEffect eff = t.Search<ActEffect>() as ActEffect;
        if (eff != null) {
            if (eff.Text == TextEffectType.VIBRATION) {
                isVibration = true;
            }else if (eff.Text == TextEffectType.BIG) {
                fs = FontSize.BIG;
            }
        }
        if (isVibration) {
            StartCoroutine(Vibrating());
        }
        EnableBigText(fs);
    }

    public bool IsFullTextShown() {
        // With 10 characters and a wait of 5, this becomes true once the counter reaches 15.
        return string.IsNullOrEmpty(_FullText) || _StreamCount >= _FullText.Length + _StreamWait;
    }

    public bool IsShown() {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Jumps straight to the last character and reports whether the wait had already elapsed, so a
    /// first call reveals everything and returns false, and the wait still has to run out in Update
    /// before it returns true.
    /// </summary>
    public bool ShowFullText() {
        if (string.IsNullOrEmpty(_FullText)) {
            return true;
        }

        bool isFull = _StreamCount >= (_FullText.Length + _StreamWait);
        if (_StreamCount < _FullText.Length) {
            _StreamCount = _FullText.Length;
        }
        return isFull;
    }

    public void HideSoon() {
        gameObject.SetActive(false);
    }

    public void Hide() {
        if (_Acting != null || !gameObject.activeSelf) {
            return;
        }
        _Acting = Hiding();
        StartCoroutine(_Acting);
    }
    private IEnumerator Hiding() {
        // Deactivates at once; _Acting stays set until the next Clear, so repeated Hide calls are
        // ignored.
        HideSoon();
        yield break;
    }
    public void SetBackgroundColor(Color c) {
        SpriteBackground.color = c;
    }

    public event System.Action OnShownFullText;

    void Update() {
        // The text dialog is hidden while the selector dialog is visible.
        if (NSelectorDialog.Singleton().IsShown()) {
            HideSoon();
        }

        if (string.IsNullOrEmpty(_FullText) || IsFullTextShown()) {
            return;
        }

        // Capped at one unit per frame, so a slow frame advances at most one character and none
        // are skipped.
        _StreamCount += Mathf.Min(_StreamSpeed * Time.deltaTime, 1);
        SetCharacters(_StreamCount);
        // Fires only on the frame the threshold is crossed, because later frames return early
        // above.
        if (IsFullTextShown() && OnShownFullText != null) {
            OnShownFullText();
        }
    }

    private void SetCharacters(float count) {
        // Truncation means a count of 2.7 shows two characters; the remaining labels are emptied.
        int intCount = (int)count;
        for (int i = 0; i < _Characters.Length; i++) {
            if (i < _FullText.Length && i < intCount) {
                _Characters[i].text = _FullText[i].ToString();
            } else {
                _Characters[i].text = null;
            }
        }
    }

    private IEnumerator Vibrating() {
        // Amplitude is 2% of the background width.
        float w = GuiConfig.Singleton().BackgroundRect.width;
        float maxT = VIBRATION_TIME;

        for (float life = maxT; life > 0; life -= Time.deltaTime) {
            const float VIB_COUNT = 4;
            const float VIB_PAR = 0.02f;
            // theta runs from 0 to 1 over VIBRATION_TIME, giving four sine cycles that fade out as
            // 1 − theta².
            float theta = 1 - (life / maxT);
            float delta = w * VIB_PAR * Mathf.Sin(theta * Mathf.PI * 2 * VIB_COUNT) * (1 - (theta * theta));
            _PositionGrid = getGridPosition() + new Vector3(delta, 0, 0);
            yield return 0;
        }
        // Snaps back to the exact base position once the time runs out.
        _PositionGrid = getGridPosition();
    }
    private Vector3 getGridPosition() {
        if (CurrentFontSize == FontSize.BIG) {
            return TEXT_POSITION_BIG;
        }
        return TEXT_POSITION_DEFAULT;
    }

    private void EnableBigText(FontSize size, bool isForce = false) {
        // Skips rebuilding the layout when the size is unchanged, unless forced.
        if (CurrentFontSize == size && !isForce) {
            return;
        }
        if (size == FontSize.NORMAL) {
            foreach (var ch in _Characters) {
                ch.fontSize = (int)(FONT_SIZE_DEFAULT / LABEL_SCALE.x);
                ch.transform.localScale = LABEL_SCALE;
                ch.effectDistance = TEXT_EFFECT_DISTANCE;
                ch.SetDimensions(
                    (int)(ch.fontSize * TEXT_DIMENSIONS_ADJUST),
                    (int)(ch.fontSize * TEXT_DIMENSIONS_ADJUST));
            }
            // Cells are 24 − 0.5 = 23.5 wide and 30 high, 23 per row.
            GridText.cellWidth = FONT_SIZE_DEFAULT + TEXT_SPACING_DEFAULT.x;
            GridText.cellHeight = FONT_SIZE_DEFAULT + TEXT_SPACING_DEFAULT.y;
            GridText.maxPerLine = FONT_MAX_PAR_LINE_DEFAULT;
            GridText.transform.localPosition = TEXT_POSITION_DEFAULT;

        }else if (size == FontSize.BIG) {
            foreach (var ch in _Characters) {
                ch.fontSize = (int)(FONT_SIZE_BIG / LABEL_SCALE.x);
                ch.transform.localScale = LABEL_SCALE;
                ch.effectDistance = TEXT_EFFECT_DISTANCE;
                ch.SetDimensions(
                    (int)(ch.fontSize * TEXT_DIMENSIONS_ADJUST),
                    (int)(ch.fontSize * TEXT_DIMENSIONS_ADJUST));
            }
            // Cells are 36 wide and 42 high, 16 per row.
            GridText.cellWidth = FONT_SIZE_BIG + TEXT_SPACING_BIG.x;
            GridText.cellHeight = FONT_SIZE_BIG + TEXT_SPACING_BIG.y;
            GridText.maxPerLine = FONT_MAX_PAR_LINE_BIG;
            GridText.transform.localPosition = TEXT_POSITION_BIG;
        }

        // Lays out the children again with the new cell sizes, then records the size that
        // getGridPosition and later calls compare against.
        GridText.Reposition();
        CurrentFontSize = size;
    }
}
