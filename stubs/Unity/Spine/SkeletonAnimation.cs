// Stand-in for spine-unity's SkeletonRenderer and SkeletonAnimation (global namespace, as in spine-unity 2.x): the skeleton and its AnimationState, advanced by Time.deltaTime each Update; nothing is drawn.
using System;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
    Spine.Skeleton skeleton;
    public Spine.Skeleton Skeleton => skeleton ??= new Spine.Skeleton(new Spine.SkeletonData());
}

public class SkeletonAnimation : SkeletonRenderer
{
    public bool loop;
    [NonSerialized] public Spine.AnimationState state;

    public virtual void Awake() => state = new Spine.AnimationState(Skeleton.Data);

    public virtual void Update() => state.Update(Time.deltaTime);
}
