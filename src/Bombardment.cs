/*
 * Marks an aimed point with a projector and an effect, then damages characters within aimRadius
 * every damageInterval seconds for the skill's duration, and removes both visuals at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bombardment : AimedSkill
{
    [SerializeField] private GameObject fxPrefab;

    [SerializeField] private float damageInterval = 2.5f;

    public override IEnumerator Action(Hero caster
        , object[] castData, double timestamp)
    {
        caster.ActiveCastInstance.EndCastSafe(true);
        // castData[1] must hold a boxed Vector3, or this cast throws.
        Vector3 castPos = (Vector3)castData[1];
        Projector skillGraph = TelegraphManager.Instance.CreateProjector(telegraphImage,
            caster.photonView.owner.IsFriendly() ? telegraphColor : Color.red,
            new Vector2(aimRadius, aimRadius), castPos);
        GameObject arrowFallObj = Instantiate(fxPrefab, castPos, Quaternion.identity);
        float tTime = 0;
        var delay = new WaitForSeconds(damageInterval);
        // The first hit lands after one wait. With duration 10 and interval 2.5, hits land at 2.5,
        // 5, 7.5 and 10, four in all.
        while (tTime < GetSkillData(caster).duration)
        {
            yield return delay;
            if (caster.HitCharacters(castPos, aimRadius, caster.PlayerTeam(),
                out List<Character> hitCharacters))
            {
                hitCharacters.RequestHitsRPC(GetSkillData(caster).skillDamage, PhotonNetwork.time, caster.GetPlayerID());
            }

            tTime += damageInterval;
        }
        Destroy(arrowFallObj);
        // The projector is only deactivated, while the effect object is destroyed.
        skillGraph.gameObject.SetActive(false);
    }
}
