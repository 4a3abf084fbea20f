/*
 * Counts the pointers held on the pad and, each frame, works out which screen halves they touch,
 * brightening the left or right guide image to match. Each pointer down also calls
 * JumperBhr.S.ReleaseClay. The static S holds the most recently awoken instance and is cleared
 * when that object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchPad : MonoBehaviour , IPointerDownHandler, IPointerUpHandler
{
    void Awake()
    {
        S = this;

        // The guide background must have the left image as its first child and the right image as
        // its second.
        guideLeft = guideBG.GetChild(0).GetComponent<Image>();
        guideRight = guideBG.GetChild(1).GetComponent<Image>();
    }

    void OnDestroy()
    {
        S = null;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (JumperBhr.S != null)
        {
            JumperBhr.S.ReleaseClay();
        }
        // touch counts the pointers being held, so each down must pair with an up; Update samples
        // positions only while touch is above zero.
        touch++;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        touch--;
    }

    void Start()
    {
        screenHalfWidth = Screen.width * 0.5f;
    }

    void Update()
    {
        touchLeft = false;
        touchRight = false;

        if (touch > 0)
        {
            #region ipone
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch currentTouch = Input.GetTouch(i);
                    // On mobile, a touch exactly on the midline sets neither flag, whereas the
                    // desktop branch below treats it as right.
                    if (currentTouch.position.x < screenHalfWidth)
                    {
                        touchLeft = true;
                    }
                    if (currentTouch.position.x > screenHalfWidth)
                    {
                        touchRight = true;
                    }
                }
            }
            #endregion

            #region desktop
            else
            {
                if (Input.mousePosition.x < screenHalfWidth)
                {
                    touchLeft = true;
                }
                else
                {
                    touchRight = true;
                }
            }
            #endregion
        }

        guideLeft.color = touchLeft ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.6f);
        guideRight.color = touchRight ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.6f);
    }

    public static TouchPad S { get; private set; }

    public bool touchLeft;
    public bool touchRight;
    public int touch;
    public float screenHalfWidth;

    public Transform guideBG;
    private Image guideLeft;
    private Image guideRight;
}
