/*
 * For the owning client only, hides the UI, moves the camera to a fixed anchor pose, and for five
 * seconds turns every touch-down into a strike, then restores camera and UI. Each strike spawns a
 * projectile above the touch point, slides it down, then explodes.
 */
using System.Collections;
using UnityEngine;

public class CatapultFire : SkillComponent
{
    [SerializeField]
    private GameObject fireObject;
    private int fired;
    [SerializeField]
    private GameObject explosionPrefab;
    [SerializeField]
    private Vector3 cameraPos = Vector3.zero;
    [SerializeField]
    private Vector3 cameraRot = Vector3.zero;
    private int ammo = 3;
    [SerializeField]
    private float FlyTime = 1;
    [SerializeField]
    private float touchAmount = 10;
    [SerializeField]
    private Vector3 spawnOffset = Vector3.zero;

    /// <summary>
    /// On clients that do not own the caster this ends at once; restoration waits on the
    /// five-second window, so stopping the coroutine early leaves the camera on the anchor and the
    /// UI hidden.
    /// </summary>
    public override IEnumerator Action(Hero caster, object[] castData, double timestamp)
    {
        if (caster.photonView.isMine)
        {
            UIManager.Instance.ToggleButtons(false);
            UIManager.Instance.ToggleJoysticks(false);
            Vector3 defaultCameraRot = HeroCamera.Instance.transform.localEulerAngles;
            GameObject camAnchor = new GameObject("CatapultCamAnchor");
            camAnchor.transform.position = cameraPos;
            HeroCamera.Instance.followTarget = camAnchor.transform;
            HeroCamera.Instance.transform.localEulerAngles = cameraRot;
            SkillGestureInstance skillGesture = new SkillGestureInstance(caster, GAction);

            // Each touch during the window starts its own GAction, with no limit on count.
            EasyTouch.On_TouchDown += skillGesture.OnGestureEvent;
            yield return new WaitForSeconds(5);
            EasyTouch.On_TouchDown -= skillGesture.OnGestureEvent;
            HeroCamera.Instance.followTarget = caster.transform;
            HeroCamera.Instance.transform.localEulerAngles = defaultCameraRot;
            Destroy(camAnchor);
            UIManager.Instance.ToggleButtons(true);
            UIManager.Instance.ToggleJoysticks(true);
        }
    }

    public IEnumerator GAction(Hero caster, Gesture gesture)
    {
        Vector3 impactZone = gesture.GetWorldPositionOnPlane(gesture.position, touchAmount);
        GameObject projectileObject = Instantiate(fireObject, impactZone + spawnOffset, Quaternion.identity);
        float tTime = 0;
        while (tTime < 1)
        {
            // With FlyTime 2 at 60 fps, tTime gains about 1/120 per frame and reaches 1 after
            // roughly 120 frames; Lerp clamps any overshoot to impactZone.
            tTime += Time.deltaTime / FlyTime;
            projectileObject.transform.position = Vector3.Lerp(impactZone + spawnOffset, impactZone, tTime);
            yield return null;
        }
        Instantiate(explosionPrefab, impactZone, Quaternion.identity);
        // The projectile stays at the impact point for two seconds before removal.
        yield return new WaitForSeconds(2);
        Destroy(projectileObject);

    }


}
