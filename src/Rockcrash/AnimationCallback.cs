/*
 * Animation events call ShakeCamera, which finds the splash view's ViewShake and shakes it at
 * fixed strength 3 for one second.
 */
using PelroNia.Common;
using UnityEngine;

namespace PelroNia.Rockcrash
{
    public class AnimationCallback : MonoBehaviour
    {
        public void Invoke(string callbackName)
        {
        }

        public void ShakeCamera(float amount)
        {
            var viewShake = GameObjectExtensions.Find("UI/Views/SplashView").GetComponent<ViewShake>();
            viewShake.Shake(3f, 1f);
        }
    }
}
