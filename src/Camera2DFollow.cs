using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class Camera2DFollow : MonoBehaviour
    {
        public Transform target;

        Animation anim;

        void Start()
        {
            anim = GetComponent<Animation>();
        }

        // Keeps the camera on the target, unless a clip (death shake or a pan) moves it.
        void LateUpdate()
        {
            if (anim.isPlaying) return;
            transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
        }

        public void PlayAnim(string name)
        {
            anim.Play(name);
        }

        // Called from the events of the camera's pans.
        public void ReturnPlayingState()
        {
            target.GetComponent<Santa>().ReturnPlayingState();
        }

        public void PlayLightAnim()
        {
            target.GetComponent<Santa>().PlayLightAnim();
        }
    }
}
