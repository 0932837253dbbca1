using UnityEngine;

// The instructor's message: shown from ShowMessage until delay + duration has passed (duration 0:
// until the next message); the text changes after delay.
public class GUIMessage : MonoBehaviour
{
    string pending;
    float duration;
    float delay;
    float shownTime;

    public void Show(string text, float duration, float delay)
    {
        pending = text;
        this.duration = duration;
        this.delay = delay;
        // A new Show restarts the timing and replaces any pending text.
        shownTime = 0.0f;
        enabled = true;
        if (delay <= 0.0f)
        {
            // With no delay the text appears at once, not one frame later.
            Update();
        }
    }

    void Update()
    {
        if (pending != null && shownTime >= delay)
        {
            GetComponent<GUIText>().text = pending;
            pending = null;
        }
        shownTime += Time.deltaTime;
        // A duration of 0 never clears the text.
        if (duration > 0.0f && shownTime >= delay + duration)
        {
            GetComponent<GUIText>().text = "";
            enabled = false;
        }
    }
}
