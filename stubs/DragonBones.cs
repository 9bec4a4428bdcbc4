// Stand-in for the Unity part of DragonBones: UnityArmatureComponent with an Animation whose Play
// logs the clip playing, and the Armature, EventObject and WorldClock that
// 001_DragonBones/src/DragonBones/DragonBones.cs names.
using UnityEngine;

namespace DragonBones
{
    public class Armature { }
    public class EventObject { }
    public class WorldClock { }

    public class Animation
    {
        internal GameObject owner;

        /// <summary>Plays a clip; playTimes 0 or below loops it.</summary>
        public void Play(string animationName = null, int playTimes = -1)
        {
            Debug.Log("Armature " + (owner == null ? "" : owner.name) + " plays " + animationName + (playTimes > 0 ? " x" + playTimes : " (loop)"));
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        Animation _animation;
        public Animation animation => _animation ?? (_animation = new Animation { owner = gameObject });
    }
}
