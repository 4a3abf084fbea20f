/*
 * Collects gamepad input once per frame into static fields that any script can read.
 * InputHelper.Update reads the direction axes and the buttons by their Input Manager names and
 * stores held, pressed-this-frame and released-this-frame flags in InputExt. LT and RT are analog
 * axes, so their down and up flags come from comparing each frame's value with the previous one.
 * InputExt adds helpers that OR these flags together.
 */
using UnityEngine;

public static class InputExt
{
    /// <summary>
    /// Filled by InputHelper.Update each frame.
    /// </summary>
    public static Vector2 Direction;
    public static bool ButtonDownA;
    public static bool ButtonDownB;
    public static bool ButtonDownX;
    public static bool ButtonDownY;
    public static bool ButtonDownLB;
    public static bool ButtonDownRB;
    public static bool ButtonDownLT;
    public static bool ButtonDownRT;
    public static bool ButtonDownBACK;
    public static bool ButtonDownSTART;

    public static bool ButtonUpA;
    public static bool ButtonUpB;
    public static bool ButtonUpX;
    public static bool ButtonUpY;
    public static bool ButtonUpLB;
    public static bool ButtonUpRB;
    public static bool ButtonUpLT;
    public static bool ButtonUpRT;
    public static bool ButtonUpBACK;
    public static bool ButtonUpSTART;

    public static bool ButtonA;
    public static bool ButtonB;
    public static bool ButtonX;
    public static bool ButtonY;
    public static bool ButtonLB;
    public static bool ButtonRB;
    public static bool ButtonLT;
    public static bool ButtonRT;
    public static bool ButtonBACK;
    public static bool ButtonSTART;

    /// <summary>
    /// The Any helpers cover all ten buttons; the Op variants leave out BACK and START.
    /// </summary>
    public static bool AnyButtonDown()
    {
        return ButtonDownA || ButtonDownB || ButtonDownX || ButtonDownY || ButtonDownLB || ButtonDownRB || ButtonDownLT || ButtonDownRT || ButtonDownBACK || ButtonDownSTART;
    }
    public static bool AnyOpButtonDown()
    {
        return ButtonDownA || ButtonDownB || ButtonDownX || ButtonDownY || ButtonDownLB || ButtonDownRB || ButtonDownLT || ButtonDownRT;
    }
    public static bool AnyButtonUp()
    {
        return ButtonUpA || ButtonUpB || ButtonUpX || ButtonUpY || ButtonUpLB || ButtonUpRB || ButtonUpLT || ButtonUpRT || ButtonUpBACK || ButtonUpSTART;
    }
    public static bool AnyOpButtonUp()
    {
        return ButtonUpA || ButtonUpB || ButtonUpX || ButtonUpY || ButtonUpLB || ButtonUpRB || ButtonUpLT || ButtonUpRT;
    }
    public static bool AnyButton()
    {
        return ButtonA || ButtonB || ButtonX || ButtonY || ButtonLB || ButtonRB || ButtonLT || ButtonRT || ButtonBACK || ButtonSTART;
    }
    public static bool AnyOpButton()
    {
        return ButtonA || ButtonB || ButtonX || ButtonY || ButtonLB || ButtonRB || ButtonLT || ButtonRT;
    }
    public static bool AnyDirection()
    {
        // Direction is normalized, so it is either zero or of length 1, and this test is true for
        // any direction input.
        return Direction.sqrMagnitude > 0.01f;
    }
}

/// <summary>
/// Persists across scene loads. Scripts that read InputExt in their own Update see this frame's
/// values only if this Update runs first; otherwise they see last frame's values.
/// </summary>
public class InputHelper : MonoBehaviour
{
    private float m_LastLTValue = 0f;
    private float m_LastRTValue = 0f;
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    private void Start()
    {
        // Seeding the last trigger values means a trigger already held at startup is not reported
        // as newly pressed on the first frame.
        m_LastLTValue = Input.GetAxisRaw("LT");
        m_LastRTValue = Input.GetAxisRaw("RT");
    }
    void Update()
    {
        var h = Input.GetAxisRaw("Horizontal");
        var v = Input.GetAxisRaw("Vertical");
        // Normalizing makes diagonal input as long as straight input, so (1, 1) becomes about
        // (0.71, 0.71).
        InputExt.Direction = new Vector2(h, v).normalized;

        // LT and RT are not read as buttons here; they are handled as axes below.
        InputExt.ButtonDownA = Input.GetButtonDown("A");
        InputExt.ButtonDownB = Input.GetButtonDown("B");
        InputExt.ButtonDownX = Input.GetButtonDown("X");
        InputExt.ButtonDownY = Input.GetButtonDown("Y");
        InputExt.ButtonDownLB = Input.GetButtonDown("LB");
        InputExt.ButtonDownRB = Input.GetButtonDown("RB");
        InputExt.ButtonDownBACK = Input.GetButtonDown("BACK");
        InputExt.ButtonDownSTART = Input.GetButtonDown("START");

        InputExt.ButtonUpA = Input.GetButtonUp("A");
        InputExt.ButtonUpB = Input.GetButtonUp("B");
        InputExt.ButtonUpX = Input.GetButtonUp("X");
        InputExt.ButtonUpY = Input.GetButtonUp("Y");
        InputExt.ButtonUpLB = Input.GetButtonUp("LB");
        InputExt.ButtonUpRB = Input.GetButtonUp("RB");
        InputExt.ButtonUpBACK = Input.GetButtonUp("BACK");
        InputExt.ButtonUpSTART = Input.GetButtonUp("START");

        InputExt.ButtonA = Input.GetButton("A");
        InputExt.ButtonB = Input.GetButton("B");
        InputExt.ButtonX = Input.GetButton("X");
        InputExt.ButtonY = Input.GetButton("Y");
        InputExt.ButtonLB = Input.GetButton("LB");
        InputExt.ButtonRB = Input.GetButton("RB");
        InputExt.ButtonBACK = Input.GetButton("BACK");
        InputExt.ButtonSTART = Input.GetButton("START");

        float curLTValue = Input.GetAxisRaw("LT");
        float curRTValue = Input.GetAxisRaw("RT");
        // Any positive axis value counts as held, and zero or negative counts as not held.
        if (curLTValue > 0f)
        {
            InputExt.ButtonLT = true;
        }
        else
        {
            InputExt.ButtonLT = false;
        }
             
        if (curRTValue > 0f)
        {
            InputExt.ButtonRT = true;
        }
        else
        {
            InputExt.ButtonRT = false;
        }
              
        // With values 0, 0.3, 0.8 and 0 over four frames, down is set on the second frame, nothing
        // on the third and up on the fourth. Down needs the previous value to be exactly 0.
        if (m_LastLTValue == 0f && curLTValue > 0f)
        {
            InputExt.ButtonDownLT = true;
        }
        else
        {
            InputExt.ButtonDownLT = false;
        }

        if (m_LastRTValue == 0f && curRTValue > 0f)
        {
            InputExt.ButtonDownRT = true;
        }
        else
        {
            InputExt.ButtonDownRT = false;
        }

        if (m_LastLTValue > 0f && curLTValue == 0f)
        {
            InputExt.ButtonUpLT = true;
        }
        else
        {
            InputExt.ButtonUpLT = false;
        }

        if (m_LastRTValue > 0f && curRTValue == 0f)
        {
            InputExt.ButtonUpRT = true;
        }
        else
        {
            InputExt.ButtonUpRT = false;
        }

        // Stored after every comparison so that the next frame compares against this frame's
        // values.
        m_LastLTValue = curLTValue;
        m_LastRTValue = curRTValue;
    }
}
