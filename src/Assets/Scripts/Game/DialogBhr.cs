/*
 * Drives one dialog bubble: it types its text in with a DOTween typewriter effect and can mirror
 * the bubble image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogBhr : MonoBehaviour
{
    public Text text;
    public Image image;
    private bool m_Flip;
    public bool Flip
    {
        get { return m_Flip; }
        set
        {
            m_Flip = value;
            if (m_Flip)
                image.transform.localScale = new Vector3(-1, 1, 1);
            else
                image.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    public void SetText(string s)
    {
        text.text = string.Empty;
        // The field is cleared first so typing starts empty; at 0.1 s per character, 20 characters
        // take 2 s.
        text.DOText(s, s.Length * 0.1f, true, ScrambleMode.None, null).SetEase(Ease.Linear);
    }
}
