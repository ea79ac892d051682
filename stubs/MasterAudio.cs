// Stand-in for the Master Audio and DOTween plug-ins: a sound is written out by name; of DOTween
// the project names only the namespace.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        public static void PlaySound(string soundName) { Debug.Log("Sound: " + soundName); }
    }
}

namespace DG.Tweening { }
