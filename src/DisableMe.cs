/*
 * Counts fixed-step time from Start and deactivates the GameObject once it exceeds disapearTime,
 * which the constructor sets to 3 seconds.
 */
using UnityEngine;

public partial class DisableMe : MonoBehaviour
{
    public DisableMe()
    {
        this.disapearTime = 3f;
    }

    private void Start()
    {
        this.elapsedTime = 0f;
    }

    private void FixedUpdate()
    {
        elapsedTime += Time.fixedDeltaTime;

        if(this.elapsedTime > this.disapearTime)
        {
            this.gameObject.SetActive(false);
        }
    }
}
