using UnityEngine;

namespace EduUtils.Events
{
    public class ParticleSystemEvent
    {
    }

    /// <summary>
    /// Once its object's particle system has finished playing, raises ParticleSystemDone and
    /// destroys the object.
    /// </summary>
    public class ParticleSystemCleaner : MonoBehaviour
    {
        public delegate void ParticleSystemDelegate(ParticleSystemEvent target);

        public event ParticleSystemDelegate ParticleSystemDone;

        private bool done;

        void Update()
        {
            if (done || GetComponent<ParticleSystem>().isPlaying)
            {
                return;
            }
            done = true;
            if (ParticleSystemDone != null)
            {
                ParticleSystemDone(new ParticleSystemEvent());
            }
            Destroy(gameObject);
        }
    }
}
