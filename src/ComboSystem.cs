using UnityEngine;

public class ComboSystem : MonoBehaviour
{
    /// <summary>
    /// Static, so the time since the last ResetTimer call is shared by every instance.
    /// </summary>
    public static float timer;

    private void OnEnable()
    {
        ResetTimer();
    }

    void Update()
    {
        timer += Time.deltaTime;

        // After one second without a reset, the combo is zeroed on every frame.
        if (timer > 1f)
        {
            Game.comboCurrent = 0;
        }
    }

    public static void ResetTimer()
    {
        timer = 0f;
    }
}
