using System.Collections;
using UnityEngine;

/// <summary>
/// Jolts the camera around its rest position when the player is hit.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public GameController gameController;
    public float shakeTime = 0.25f;
    public float shakeAmount = 0.15f;
    private Vector3 restPosition;

    private void Start()
    {
        restPosition = transform.position;
    }

    public void Shake()
    {
        StartCoroutine(ShakeCamera());
    }

    IEnumerator ShakeCamera()
    {
        // Real time, since the hit also slows the game down.
        float time = 0;
        while (time < shakeTime)
        {
            time += Time.unscaledDeltaTime;
            transform.position = restPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
            yield return null;
        }
        transform.position = restPosition;
    }
}
