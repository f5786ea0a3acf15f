#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID || UNITY_WEBGL || UNITY_STANDALONE_WIN || UNITY_WSA || !NETCOREAPP
using UnityEngine;
#endif

namespace PelroNia.Common.Cleanup
{
    public interface IInput
    {
        Vector2 GetPosition(int index);

        bool IsDown(int index);

        bool IsUp(int index);

        bool IsHeld(int index);
    }
}
