/*
 * Jitters the object's local position around its Awake position for a set time, and other code
 * starts a shake through the static Instance.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
    public static CameraShaker Instance { get; private set; }
    Vector3 restPosition;
    float shakeIntensity;
    float shakeTimer;

    void Awake()
    {
        Instance = this;
        restPosition = transform.localPosition;
    }

    public void ShakeCamera(float intensity, float time)
    {
        shakeIntensity = intensity;
        shakeTimer = time;
    }

    void Update()
    {
        if (shakeTimer > 0)
        {
            shakeTimer -= Time.deltaTime;
            // Each frame picks a new offset of up to the intensity on x and y.
            transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shakeIntensity;
        }
        else
        {
            transform.localPosition = restPosition;
        }
    }
}
