/*
 * A button hook that calls JumperBhr.S.Invincible when clicked.
 */
using UnityEngine;

public class TestUI : MonoBehaviour
{
    public void OnInvincibleClick()
    {
        JumperBhr.S.Invincible();
    }
}
