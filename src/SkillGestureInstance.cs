/*
 * Pairs a hero with a gesture callback so a touch handler can start that callback as a coroutine
 * on the hero; instances built without a callback ignore gestures.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillGestureInstance
{
    public Hero caster;
    public SkillGesture GestureAction;

    public SkillGestureInstance(Hero source)
    {
        caster = source;
    }

    public SkillGestureInstance(Hero source, SkillGesture sGesture)
    {
        caster = source;
        GestureAction = sGesture;
    }

    public void OnGestureEvent(Gesture gesture)
    {
        if (GestureAction != null)
            caster.StartCoroutine(GestureAction(caster, gesture));
    }
    public delegate IEnumerator SkillGesture(Hero caster, Gesture gesture);
}
